/*
 * Represents one backup in a list, exposing its timestamp and a command that restores it.
 * RestoreCommand takes an optional LottieAnimationView as its parameter. The restore runs through
 * App.BackupServiceProxy on a thread-pool task while IsRestoring is true and a loading animation
 * plays. A continuation on the UI context then clears the flag, stops the animation and shows an
 * error dialog on failure.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AbBrowser.Core.Models.Backup;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using AbGui.Controls.Dialogs.AbMessageBox;
using LottieSharp;

namespace ElbeVia.ViewModel.ViewModels
{
    public class BackupControlViewModel : BaseViewModel
    {
        #region private fields

        private readonly BackupMetaData _backup;
        private readonly string _animationPath;

        private bool _isRestoring;

        #endregion

        #region Commands

        public ICommand RestoreCommand { get; set; }

        #endregion

        #region Properties

        public DateTime Timestamp { get; set; }

        public bool IsRestoring
        {
            get => _isRestoring;
            set => SetProperty(ref _isRestoring, value);
        }
        #endregion

        public BackupControlViewModel(BackupMetaData backup)
        {
            _backup = backup;

            RestoreCommand = new RelayCommand(RestoreBackup);

            Timestamp = _backup.TimeStamp;
            // The animation file is found relative to the folder of the executing assembly, taken
            // from its CodeBase URI. UnescapeDataString turns escapes such as %20 back into
            // characters before the folder is taken.
            _animationPath = Path.Combine(Path.GetDirectoryName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path)), "Assets\\Animations\\material_wave_loading.json");
        }

        #region private methods

        private void RestoreBackup(object obj)
        {
            // Any other parameter gives null; the animation helpers then do nothing, but the
            // restore still runs.
            var lottieAnimation = obj as LottieAnimationView;
            IsRestoring = true;

            StartAnimation(lottieAnimation);
            Task.Run(() =>
            {
                var result = App.BackupServiceProxy.RestoreBackup(_backup);
                // The two-second pause delays the continuation, so the animation and IsRestoring
                // last at least that long.
                Thread.Sleep(2000);
                return result.Success;
            }).ContinueWith((t) =>
            {
                IsRestoring = false;
                StopAnimation(lottieAnimation);

                // IsFaulted is tested first because reading Result of a faulted task would throw.
                // When the service only reports no success, t.Exception is null.
                if (t.IsFaulted || !t.Result)
                {
                    AbstractApplication.Log?.Error("Backup could not be restored", t.Exception);
                    AbMessageBox.ShowDialog(Application.Current.FindResource("ElbeVia.Backup.RestoreFailed") as string);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void StartAnimation(LottieAnimationView lottieAnimationView)
        {
            if (lottieAnimationView == null)
                return;

            // BeginInvoke queues the change on the UI dispatcher without waiting for it.
            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                lottieAnimationView.FileName = _animationPath;
                lottieAnimationView.PlayAnimation();
            }));
        }

        private void StopAnimation(LottieAnimationView lottieAnimationView)
        {
            if (lottieAnimationView == null)
                return;

            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                lottieAnimationView.CancelAnimation();
            }));
        }
        #endregion
    }
}
