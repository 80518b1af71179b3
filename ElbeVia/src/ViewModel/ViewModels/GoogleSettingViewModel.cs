/*
 * Exposes one GoogleSetting to the view. Its change events become property notifications.
 * ToggleCommand flips the value on a pool thread while the ToggleButtonUserControl passed as
 * parameter shows that it is busy.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using AntiBrowserSpyLibrary.Models.Setting;
using AntiBrowserSpyLibrary.Utils;
using ElbeVia.Commons.Controls;
using AbCommonsExtension = AbCommons.Extensions.System.Threading.Tasks.TaskExtensions;

namespace ElbeVia.ViewModel.ViewModels
{
    /// <summary>
    /// Wraps one setting of a Google product, as MergedBrowserSettingViewModel does for a browser.
    /// </summary>
    public class GoogleSettingViewModel : BaseViewModel
    {
        private readonly GoogleSetting _googleSetting;

        private const string LanguagePrefix = "ElbeVia.Setting.";

        public GoogleType GoogleType => _googleSetting.GoogleType;
        public GoogleSettingType GoogleSettingType => _googleSetting.SettingType;
        public bool Value => _googleSetting.Value;
        public bool PreferredValue => _googleSetting.PreferredValue;
        public bool IsUserPreferredValue => _googleSetting.IsUserPreferredValue;
        public bool IsSetToPreferredValue => _googleSetting.IsSetToPreferredValue;
        public string Title => $"{LanguagePrefix}{_googleSetting.Title}";
        public string Description => $"{LanguagePrefix}{_googleSetting.Description}";

        public ICommand ToggleCommand { get; set; }

        public GoogleSettingViewModel(GoogleSetting googleSetting)
        {
            _googleSetting = googleSetting;
            _googleSetting.ValueChanged += (sender, oldValue, newValue) =>
            {
                InvokePropertyChanged(nameof(Value));
                InvokePropertyChanged(nameof(IsSetToPreferredValue));
            };
            // A new preference can also change IsUserPreferredValue and IsSetToPreferredValue, so
            // all three are raised.
            _googleSetting.PreferredValueChanged += (sender, oldValue, newValue) =>
            {
                InvokePropertyChanged(nameof(PreferredValue));
                InvokePropertyChanged(nameof(IsUserPreferredValue));
                InvokePropertyChanged(nameof(IsSetToPreferredValue));
            };
            // There is no CanExecute, so the command can always run; repeated clicks are held off
            // by the control's Processing flag instead.
            ToggleCommand = new RelayCommand(Toggle);
        }

        /// <summary>
        /// Flips the setting; the parameter must be the ToggleButtonUserControl, which shows the work.
        /// </summary>
        private void Toggle(object obj)
        {
            if (!(obj is ToggleButtonUserControl button))
            {
                AbstractApplication.Log?.Debug($"Missing CommandParameter for ToggleButtonUserControl ({GoogleType}, {GoogleSettingType})");
                return;
            }
            button.Processing = true;
            // !Value is read when the task runs on the pool thread, not when the click happens.
            AbCommonsExtension.LogExceptions(Task.Factory.StartNew(() => _googleSetting.Toggle(!Value)), AbstractApplication.Log)
                .ContinueWith(task => button.Processing = false, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
