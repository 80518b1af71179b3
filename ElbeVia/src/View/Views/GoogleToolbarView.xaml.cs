/*
 * Code-behind for a toolbar view that only loads its XAML and holds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElbeVia.View.Views
{
    /// <summary>
    /// Interaction logic for GoogleToolbarView.xaml
    /// </summary>
    public partial class GoogleToolbarView : UserControl
    {
        public GoogleToolbarView()
        {
            InitializeComponent();
        }
    }
}
