/*
 * Dialog that offers to take the user to the backup area. Its button runs the backup view model's
 * create command, switches the main window to the backup view, records a true Result and closes.
 * The main window stays blurred while the dialog is open.
 */
using System;
using System.Windows;
using ElbeVia.View.Views;
using ElbeVia.ViewModel.ViewModels;

namespace ElbeVia.View.Dialogs
{
    /// <summary>
    /// Interaction logic for BackupDialog.xaml
    /// </summary>
    public partial class BackupDialog
    {
        /// <summary>
        /// It stays null unless the button closes the dialog. Unlike DialogResult, it can be set
        /// whether or not the dialog is modal.
        /// </summary>
        public bool? Result { get; set; }

        public BackupDialog()
        {
            InitializeComponent();

            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowBlurEffect = true;
        }
        private void ShowBackupSectionClicked(object sender, RoutedEventArgs e)
        {
            App.ElbeViaBaseViewModel.BackupViewModel.CreateCommand.Execute(null);
            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowViewCommand.Execute(App.ElbeViaBaseViewModel.MainWindowViewModel.BackupView);

            Result = true;
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // The blur is removed however the dialog closes, not only through the button.
            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowBlurEffect = false;

            base.OnClosed(e);
        }
    }
}
