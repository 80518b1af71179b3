using System;
using System.Windows;

namespace ElbeVia.View.Dialogs
{
    /// <summary>
    /// Asks before a cleaning runs against the user's cleaning options; answers through DialogResult.
    /// </summary>
    public partial class NotPreferredCleaningWarningDialog
    {
        public NotPreferredCleaningWarningDialog()
        {
            InitializeComponent();

            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowBlurEffect = true;
        }

        private void OnYesClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        protected override void OnClosed(EventArgs e)
        {
            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowBlurEffect = false;

            base.OnClosed(e);
        }
    }
}
