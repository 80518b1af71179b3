/*
 * Backs the GRadar slide-in panel. It exposes two GlobalSettingViewModel switches, one for GRadar
 * and one for its autostart. It also exposes bool and int properties that read and write
 * App.GRadarSettings directly, plus the commands the view binds its toggle buttons and interval
 * text box to. Each toggle command marks its button as processing and changes the value on a
 * background task. A continuation scheduled on the synchronization context captured when the
 * command ran then clears the processing flag. The constructor also hooks GRadarSetting.GRTimer,
 * so each tick refreshes the GRadar switch and keeps the dashboard animation in step with its
 * value.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.Extensions.System.Threading.Tasks;
using AntiBrowserSpyLibrary.Utils;
using ElbeVia.Commons;
using ElbeVia.Commons.Controls;
using ElbeVia.View.Dialogs;
using ElbeVia.View.Views;
using ElbeVia.View.Windows;
using AntiBrowserSpyLibrary.Models.Setting;
using AntiBrowserSpyLibrary.Setting.Global;
using Application=System.Windows.Application;
using Task =System.Threading.Tasks.Task;

namespace ElbeVia.ViewModel.ViewModels
{
    public class GRadarViewModel : SlideInPanelBaseViewModel
    {
        /// <summary>
        /// View name handed to the base panel class; it is the same "GRadar" string that
        /// MainWindowViewModel holds in its GRadarView field.
        /// </summary>
        private const string GRadarView = "GRadar";

        public static readonly string TaskName = "GRadar";
        public static readonly string ExecutableName = "GRadar.exe";

        /// <summary>
        /// Lower bound enforced by the GoogleTracesInterval setter: any smaller value, zero and
        /// negatives included, is stored as 10.
        /// </summary>
        private const int MinimumGoogleTracesInterval = 10;

        public GlobalSettingViewModel GRadar { get; set; }
        public GlobalSettingViewModel GRadarAutoStart { get; set; }

        public ICommand ToggleGRadarCommand { get; set; }
        public ICommand ToggleGRadarAutostartCommand { get; set; }
        public ICommand ToggleBrowserCheckCommand { get; set; }
        public ICommand ToggleBrowserCheckOptimizeAutomaticallyCommand { get; set; }
        public ICommand ToggleBrowserCheckShowOptimizedNotificationCommand { get; set; }
        public ICommand ToggleBrowserMaskCommand { get; set; }
        public ICommand ToggleBrowserMaskShowNotificationCommand { get; set; }
        public ICommand ToggleGoogleTracesCommand { get; set; }
        public ICommand ToggleGoogleTracesAskForCleaningPermissionCommand { get; set; }
        public ICommand ToggleGoogleTracesShowCleaningNotificationCommand { get; set; }
        public ICommand SetGoogleTracesIntervalCommand { get; set; }
        public ICommand CancelGoogleTracesIntervalCommand { get; set; }
        public ICommand MoveToCleaningOptionsCommand { get; set; }

        /// <summary>
        /// Each bool property below passes straight through to one field of App.GRadarSettings with
        /// no backing field here. The setter writes and raises PropertyChanged only when the new
        /// value differs, so assigning the current value again sends no notification.
        /// </summary>
        public bool IsBrowserCheckEnabled
        {
            get => App.GRadarSettings.BrowserCheckEnabled;

            set
            {
                if (App.GRadarSettings.BrowserCheckEnabled != value)
                {
                    App.GRadarSettings.BrowserCheckEnabled = value;
                    InvokePropertyChanged();
                }
            }
        }

        public bool IsBrowserCheckOptimizeAutomaticallyEnabled
        {
            get => App.GRadarSettings.BrowserCheckOptimizeAutomatically;

            set
            {
                if (App.GRadarSettings.BrowserCheckOptimizeAutomatically != value)
                {
                    App.GRadarSettings.BrowserCheckOptimizeAutomatically = value;
                    InvokePropertyChanged();
                }
            }
        }

        public bool ShowBrowserCheckOptimizedNotification
        {
            get => App.GRadarSettings.BrowserCheckShowOptimizedNotification;

            set
            {
                if (App.GRadarSettings.BrowserCheckShowOptimizedNotification != value)
                {
                    App.GRadarSettings.BrowserCheckShowOptimizedNotification = value;
                    InvokePropertyChanged();
                }
            }
        }

        public bool IsBrowserMaskEnabled
        {
            get => App.GRadarSettings.BrowserMaskEnabled;

            set
            {
                if (App.GRadarSettings.BrowserMaskEnabled != value)
                {
                    App.GRadarSettings.BrowserMaskEnabled = value;
                    InvokePropertyChanged();
                }
            }
        }

        public bool ShowBrowserMaskNotification
        {
            get => App.GRadarSettings.BrowserMaskShowNotification;

            set
            {
                if (App.GRadarSettings.BrowserMaskShowNotification != value)
                {
                    App.GRadarSettings.BrowserMaskShowNotification = value;
                    InvokePropertyChanged();
                }
            }
        }

        public bool IsGoogleTracesEnabled
        {
            get => App.GRadarSettings.GoogleTracesEnabled;

            set
            {
                if (App.GRadarSettings.GoogleTracesEnabled != value)
                {
                    App.GRadarSettings.GoogleTracesEnabled = value;
                    InvokePropertyChanged();
                }
            }
        }

        public bool IsAskForCleaningPermissionEnabled
        {
            get => App.GRadarSettings.GoogleTracesAskForCleaningPermission;

            set
            {
                if (App.GRadarSettings.GoogleTracesAskForCleaningPermission != value)
                {
                    App.GRadarSettings.GoogleTracesAskForCleaningPermission = value;
                    InvokePropertyChanged();
                }
            }
        }

        public bool ShowCleaningNotification
        {
            get => App.GRadarSettings.GoogleTracesShowCleaningNotification;

            set
            {
                if (App.GRadarSettings.GoogleTracesShowCleaningNotification != value)
                {
                    App.GRadarSettings.GoogleTracesShowCleaningNotification = value;
                    InvokePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Unlike the bool properties, this setter clamps the value before storing it.
        /// </summary>
        public int GoogleTracesInterval
        {
            get => App.GRadarSettings.GoogleTracesInterval;

            set
            {
                if (App.GRadarSettings.GoogleTracesInterval != value)
                {
                    // The change check compares the raw value, so a too-small value is still
                    // written. With 25 stored, assigning 3 passes the check, is raised to 10, then
                    // stored and notified. With 10 already stored, assigning 3 also passes, stores
                    // 10 again and raises a notification although nothing changed.
                    if (value < MinimumGoogleTracesInterval)
                    {
                        value = MinimumGoogleTracesInterval;
                    }
                    App.GRadarSettings.GoogleTracesInterval = value;
                    InvokePropertyChanged();
                }
            }
        }

        public GRadarViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel) :
            base(elbeViaBaseViewModel, GRadarView)
        {
            // In the designer the constructor stops right after the base call, leaving GRadar,
            // GRadarAutoStart and every command null and the timer untouched.
            if (HelpProvider.IsDesign)
            {
                return;
            }

            GRadar = new GlobalSettingViewModel(new GlobalSetting(GlobalSettingType.GRadar));
            GRadarAutoStart = new GlobalSettingViewModel(new GlobalSetting(GlobalSettingType.GRadarAutostart));
            InitCommands();
            // GRTimer is reached through GRadarSetting rather than this instance, so each
            // GRadarViewModel that is created adds its own Elapsed handler and calls Start again.
            GRadarSetting.GRTimer.Elapsed += OnGRadarStatusUpdate;
            GRadarSetting.GRTimer.Start();
        }

        #region Private Methods
        /// <summary>
        /// Each command wraps a private handler that receives the command parameter; the handlers
        /// cast it and return without doing anything when it has the wrong type.
        /// </summary>
        private void InitCommands()
        {
            ToggleGRadarCommand = new RelayCommand(ToggleGRadar);
            ToggleGRadarAutostartCommand = new RelayCommand(ToggleGRadarAutostart);
            ToggleBrowserCheckCommand = new RelayCommand(ToggleBrowserCheck);
            ToggleBrowserCheckOptimizeAutomaticallyCommand = new RelayCommand(ToggleBrowserCheckOptimizeAutomatically);
            ToggleBrowserCheckShowOptimizedNotificationCommand = new RelayCommand(ToggleBrowserCheckShowOptimizedNotification);
            ToggleBrowserMaskCommand = new RelayCommand(ToggleBrowserMask);
            ToggleBrowserMaskShowNotificationCommand = new RelayCommand(ToggleBrowserMaskShowNotification);
            ToggleGoogleTracesCommand = new RelayCommand(ToggleGoogleTraces);
            ToggleGoogleTracesAskForCleaningPermissionCommand = new RelayCommand(ToggleGoogleTracesAskForCleaningPermission);
            ToggleGoogleTracesShowCleaningNotificationCommand = new RelayCommand(ToggleGoogleTracesShowCleaningNotification);
            SetGoogleTracesIntervalCommand = new RelayCommand(SetGoogleTracesInterval);
            CancelGoogleTracesIntervalCommand = new RelayCommand(CancelGoogleTracesInterval);
            MoveToCleaningOptionsCommand = new RelayCommand(MoveToCleaningOptions);
        }

        /// <summary>
        /// Reaches the cleaning options by driving the main window's own buttons. First it runs the
        /// settings menu command with the SettingsView name, then the Cleaning_Options command with
        /// SettingsViewModel.CleaningOptionsView. The settings view is thus requested before its
        /// cleaning options page.
        /// </summary>
        private void MoveToCleaningOptions(object obj)
        {
            if (!(obj is MainWindow mainWindow))
            {
                return;
            }
            mainWindow.SettingsMenuButton.Command.Execute(_elbeViaBaseViewModel.MainWindowViewModel.SettingsView);
            mainWindow.Settings.Cleaning_Options.Command.Execute(SettingsViewModel.CleaningOptionsView);
        }

        /// <summary>
        /// Refreshes the GRadar switch and then matches the dashboard animation to it. The
        /// animation is started only if GRadar is on and not already animating, and stopped only if
        /// GRadar is off and animating. In the other two cases the tick does nothing beyond the
        /// refresh.
        /// </summary>
        private void OnGRadarStatusUpdate(object sender, System.Timers.ElapsedEventArgs e)
        {
            GRadar.Refresh();

            if (GRadar.Value && !DashboardView.GRadarAnimationRunning)
            {
                DashboardView.StartAnimation();
            }
            else if (!GRadar.Value && DashboardView.GRadarAnimationRunning)
            {
                DashboardView.StopAnimation();
            }
        }

        private void ToggleGRadar(object obj)
        {
            if (!(obj is ToggleButtonUserControl toggleButton))
            {
                return;
            }
            // Set only by the dialog below; when true, autostart is switched on inside the
            // background task before GRadar itself is toggled.
            var toggleAutostart = false;
            // The autostart dialog appears only when the user setting asks for it and the button
            // is currently unchecked; a checked button goes straight to the toggle.
            if (App.Settings.ShowAutostartDialog && !toggleButton.IsChecked)
            {
                var dialog = new GRadarAutostartDialog
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = _elbeViaBaseViewModel
                };
                dialog.ShowDialog();
                // With no result the method returns before Processing is set, so nothing is
                // toggled at all.
                if (!dialog.Result.HasValue)
                {
                    return;
                }
                // Only an explicit true turns on autostart; false still toggles GRadar but leaves
                // autostart as it was.
                toggleAutostart = dialog.Result.HasValue && dialog.Result.Value;
            }

            // Processing is set on the calling thread before the work starts. It is cleared in a
            // continuation scheduled through the synchronization context captured at this call, so
            // the control is touched on its own thread again. A ContinueWith without options runs
            // whether the task succeeded or faulted, so the flag is cleared in both cases.
            toggleButton.Processing = true;
            Task.Factory.StartNew(() =>
            {
                if (toggleAutostart)
                {
                    GRadarAutoStart.Toggle(true);
                }
                // The new state is the negation of GRadar.Value as read inside the task; unlike
                // the settings toggles below, this handler does not flip toggleButton.IsChecked
                // itself.
                return GRadar.Toggle(!GRadar.Value);
            }).LogExceptions(AbDefault.AbstractApplication.Log).ContinueWith(task =>
            {
                toggleButton.Processing = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Same flow as ToggleGRadar without the dialog: it negates GRadarAutoStart.Value on a
        /// background task, then clears Processing, and never changes IsChecked here.
        /// </summary>
        private void ToggleGRadarAutostart(object obj)
        {
            if (!(obj is ToggleButtonUserControl toggleButton))
            {
                return;
            }
            toggleButton.Processing = true;
            Task.Factory.StartNew(() =>
            {
                return GRadarAutoStart.Toggle(!GRadarAutoStart.Value);
            }).LogExceptions(AbDefault.AbstractApplication.Log).ContinueWith(task =>
            {
                toggleButton.Processing = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Flips IsBrowserCheckEnabled on a background task and mirrors the change on the button
        /// only if that task succeeded. The task returns true whenever it completes, so the
        /// continuation's test comes down to whether it faulted. IsFaulted is checked first because
        /// reading Result on a faulted task throws. Example: with the setting off, the task sets it
        /// to true and completes, and the button's IsChecked is inverted to match.
        /// </summary>
        private void ToggleBrowserCheck(object obj)
        {
            if (!(obj is ToggleButtonUserControl toggleButton))
            {
                return;
            }
            toggleButton.Processing = true;
            Task.Factory.StartNew(() =>
            {
                IsBrowserCheckEnabled = !IsBrowserCheckEnabled;
                return true;
            }).LogExceptions(AbDefault.AbstractApplication.Log).ContinueWith(task =>
            {
                if (!task.IsFaulted && task.Result)
                {
                    toggleButton.IsChecked = !toggleButton.IsChecked;
                }
                toggleButton.Processing = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Same pattern as ToggleBrowserCheck, applied to
        /// IsBrowserCheckOptimizeAutomaticallyEnabled.
        /// </summary>
        private void ToggleBrowserCheckOptimizeAutomatically(object obj)
        {
            if (!(obj is ToggleButtonUserControl toggleButton))
            {
                return;
            }
            toggleButton.Processing = true;
            Task.Factory.StartNew(() =>
            {
                IsBrowserCheckOptimizeAutomaticallyEnabled = !IsBrowserCheckOptimizeAutomaticallyEnabled;
                return true;
            }).LogExceptions(AbDefault.AbstractApplication.Log).ContinueWith(task =>
            {
                if (!task.IsFaulted && task.Result)
                {
                    toggleButton.IsChecked = !toggleButton.IsChecked;
                }
                toggleButton.Processing = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void ToggleBrowserCheckShowOptimizedNotification(object obj)
        {
            if (!(obj is ToggleButtonUserControl toggleButton))
            {
                return;
            }
            toggleButton.Processing = true;
            Task.Factory.StartNew(() =>
            {
                ShowBrowserCheckOptimizedNotification = !ShowBrowserCheckOptimizedNotification;
                return true;
            }).LogExceptions(AbDefault.AbstractApplication.Log).ContinueWith(task =>
            {
                if (!task.IsFaulted && task.Result)
                {
                    toggleButton.IsChecked = !toggleButton.IsChecked;
                }
                toggleButton.Processing = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Same pattern, applied to IsBrowserMaskEnabled; IsChecked is inverted only after the
        /// property setter ran without throwing.
        /// </summary>
        private void ToggleBrowserMask(object obj)
        {
            if (!(obj is ToggleButtonUserControl toggleButton))
            {
                return;
            }
            toggleButton.Processing = true;
            Task.Factory.StartNew(() =>
            {
                IsBrowserMaskEnabled = !IsBrowserMaskEnabled;
                return true;
            }).LogExceptions(AbDefault.AbstractApplication.Log).ContinueWith(task =>
            {
                if (!task.IsFaulted && task.Result)
                {
                    toggleButton.IsChecked = !toggleButton.IsChecked;
                }
                toggleButton.Processing = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void ToggleBrowserMaskShowNotification(object obj)
        {
            if (!(obj is ToggleButtonUserControl toggleButton))
            {
                return;
            }
            toggleButton.Processing = true;
            Task.Factory.StartNew(() =>
            {
                ShowBrowserMaskNotification = !ShowBrowserMaskNotification;
                return true;
            }).LogExceptions(AbDefault.AbstractApplication.Log).ContinueWith(task =>
            {
                if (!task.IsFaulted && task.Result)
                {
                    toggleButton.IsChecked = !toggleButton.IsChecked;
                }
                toggleButton.Processing = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Same pattern, applied to IsGoogleTracesEnabled.
        /// </summary>
        private void ToggleGoogleTraces(object obj)
        {
            if (!(obj is ToggleButtonUserControl toggleButton))
            {
                return;
            }
            toggleButton.Processing = true;
            Task.Factory.StartNew(() =>
            {
                IsGoogleTracesEnabled = !IsGoogleTracesEnabled;
                return true;
            }).LogExceptions(AbDefault.AbstractApplication.Log).ContinueWith(task =>
            {
                if (!task.IsFaulted && task.Result)
                {
                    toggleButton.IsChecked = !toggleButton.IsChecked;
                }
                toggleButton.Processing = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void ToggleGoogleTracesAskForCleaningPermission(object obj)
        {
            if (!(obj is ToggleButtonUserControl toggleButton))
            {
                return;
            }
            toggleButton.Processing = true;
            Task.Factory.StartNew(() =>
            {
                IsAskForCleaningPermissionEnabled = !IsAskForCleaningPermissionEnabled;
                return true;
            }).LogExceptions(AbDefault.AbstractApplication.Log).ContinueWith(task =>
            {
                if (!task.IsFaulted && task.Result)
                {
                    toggleButton.IsChecked = !toggleButton.IsChecked;
                }
                toggleButton.Processing = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Same pattern, applied to ShowCleaningNotification.
        /// </summary>
        private void ToggleGoogleTracesShowCleaningNotification(object obj)
        {
            if (!(obj is ToggleButtonUserControl toggleButton))
            {
                return;
            }
            toggleButton.Processing = true;
            Task.Factory.StartNew(() =>
            {
                ShowCleaningNotification = !ShowCleaningNotification;
                return true;
            }).LogExceptions(AbDefault.AbstractApplication.Log).ContinueWith(task =>
            {
                if (!task.IsFaulted && task.Result)
                {
                    toggleButton.IsChecked = !toggleButton.IsChecked;
                }
                toggleButton.Processing = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Commits the typed interval. int.Parse throws on text that is not a whole number or lies
        /// outside the int range. The catch then writes the stored interval back into the box and
        /// leaves focus where it is, so typing "abc" just shows the current value again. A parsed
        /// number goes through the clamping setter, so "3" is stored as 10, and focus then moves to
        /// the next element.
        /// </summary>
        private void SetGoogleTracesInterval(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (!(obj is System.Windows.Controls.TextBox textBox))
            {
                return;
            }
            try
            {
                GoogleTracesInterval =
                    int.Parse(textBox.Text);
                textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            catch (Exception)
            {
                textBox.Text = GoogleTracesInterval.ToString();
            }
        }

        /// <summary>
        /// Discards the edit by writing the stored interval back into the box and moving focus on,
        /// the same text a rejected entry gets except that focus leaves the box.
        /// </summary>
        private void CancelGoogleTracesInterval(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (!(obj is System.Windows.Controls.TextBox textBox))
            {
                return;
            }
            
            textBox.Text = GoogleTracesInterval.ToString();
            textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        #endregion Private Methods
    }
}
