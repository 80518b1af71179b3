/*
 * Yes/no dialog that stores the answer in Result: true for yes, false for no, and null if it is
 * closed another way. The main window is blurred while it is open.
 */
using System;
using System.Windows;

namespace ElbeVia.View.Dialogs
{
    /// <summary>
    /// Interaction logic for GRadarAutostartDialog.xaml
    /// </summary>
    public partial class GRadarAutostartDialog
    {
        /// <summary>
        /// The caller reads this after the window closes. As a plain property, it works without
        /// ShowDialog.
        /// </summary>
        public bool? Result { get; set; }
        public GRadarAutostartDialog()
        {
            InitializeComponent();

            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowBlurEffect = true;
        }

        private void OnYesClicked(object sender, RoutedEventArgs e)
        {
            Result = true;
            Close();
        }

        private void OnNoClicked(object sender, RoutedEventArgs e)
        {
            Result = false;
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // The blur is cleared on every close path, including closes that leave Result null.
            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowBlurEffect = false;

            base.OnClosed(e);
        }
    }
}
