/*
 * Yes/no warning dialog that keeps the choice in Result and blurs the main window for as long as
 * it is open. Yes stores true, no stores false, and any other close leaves Result null.
 */
using System;
using System.Windows;

namespace ElbeVia.View.Dialogs
{
    /// <summary>
    /// Interaction logic for GoogleChromeSyncWarningDialog.xaml
    /// </summary>
    public partial class GoogleChomePreferencesSyncWarningDialog
    {
        /// <summary>
        /// This is read by the caller once the dialog has closed. Null means neither button was
        /// used.
        /// </summary>
        public bool? Result { get; set; }
        public GoogleChomePreferencesSyncWarningDialog()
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
            // The blur is turned off whichever way the window closed, undoing the constructor.
            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowBlurEffect = false;

            base.OnClosed(e);
        }
    }
}
