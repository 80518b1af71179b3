/*
 * Code-behind of the main window; it adds only a button handler that switches between maximized
 * and normal state.
 */
using System.Windows;

namespace ElbeVia.View.Windows
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void OnMaximizeClicked(object sender, RoutedEventArgs e)
        {
            // From Minimized it also goes to Maximized.
            WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }
    }
}
