/*
 * Holds the list of existing backups and a command that creates a new one. The list is loaded from
 * App.BackupServiceProxy in the constructor and rebuilt after each create attempt. Creating runs
 * on a thread-pool task while IsCreating is set and BackupView's static animation plays. A
 * continuation on the captured UI context then clears the flag, stops the animation, reports a
 * failure and refreshes the list.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AbBrowser.Core.Models.Backup;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using AbGui.Controls.Dialogs.AbMessageBox;
using ElbeVia.View.Views;
using LottieSharp;

namespace ElbeVia.ViewModel.ViewModels
{
    public class BackupViewModel : BaseViewModel
    {
        #region private fields

        private bool _isCreating;

        #endregion

        #region Properties

        /// <summary>
        /// RefreshBackupList refills this collection in place rather than replacing it, so bindings
        /// keep the same instance.
        /// </summary>
        public ObservableCollection<BackupControlViewModel> BackupEntrys { get; set; }

        #endregion

        #region Commands

        public ICommand CreateCommand { get; set; }

        #endregion

        public bool IsCreating
        {
            get => _isCreating;
            set => SetProperty(ref _isCreating, value);
        }

        public BackupViewModel()
        {
            BackupEntrys = new ObservableCollection<BackupControlViewModel>();
            
            CreateCommand = new RelayCommand(CreateBackup);

            RefreshBackupList();
        }

        #region private methods

        private void CreateBackup(object obj)
        {
            IsCreating = true;
            BackupView.StartAnimation();

            // The continuation's scheduler is taken from the context current when CreateBackup
            // runs, so the command must be invoked on the UI thread.
            Task.Run(() =>
            {
                App.BackupServiceProxy.CreateBackup();
                Thread.Sleep(2000);
            }).ContinueWith((t) =>
            {
                IsCreating = false;
                BackupView.StopAnimation();

                // Only an exception counts as failure here; unlike restoring, no result flag is
                // checked.
                if (t.IsFaulted)
                {
                    AbstractApplication.Log?.Error("Backup could not be created", t.Exception);
                    AbMessageBox.ShowDialog(Application.Current.FindResource("ElbeVia.Backup.CreateFailed") as string);
                }

                // The list is rebuilt after every attempt, failed or not, so it shows what the
                // backup folder holds.
                RefreshBackupList();
            }, TaskScheduler.FromCurrentSynchronizationContext());

        }

        /// <summary>
        /// Calls the service synchronously on the calling thread, clears the list, and wraps every
        /// returned backup in a fresh BackupControlViewModel.
        /// </summary>
        public void RefreshBackupList()
        {
            var backups = App.BackupServiceProxy.GetBackups();
            BackupEntrys.Clear();
            foreach (var backup in backups)
            {
                BackupEntrys.Add(new BackupControlViewModel(backup));
            }
        }
        #endregion
    }
}
