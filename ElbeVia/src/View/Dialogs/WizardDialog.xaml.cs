/*
 * Dialog that blurs the main window while open and closes with DialogResult true from its close
 * handler. It therefore has to be opened with ShowDialog.
 */
using System;
using System.Windows;
using AbCommons.Extensions;

namespace ElbeVia.View.Dialogs
{
    /// <summary>
    /// Interaction logic for WizardDialog.xaml
    /// </summary>
    public partial class WizardDialog
    {
        public WizardDialog()
        {
            InitializeComponent();
            
            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowBlurEffect = true;
        }

        private void CloseDialog(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult needs a modal window and also returns true to the ShowDialog
            // caller.
            DialogResult = true;
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // The blur is cleared on any close, not only through CloseDialog.
            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowBlurEffect = false;

            base.OnClosed(e);
        }
    }
}
