using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.Extensions;
using AbCommons.ViewModels;
using AbDefault;
using AntiBrowserSpyLibrary.Models.Setting;
using AntiBrowserSpyLibrary.Utils;
using ElbeVia.Commons.Controls;
using AbCommonsExtension = AbCommons.Extensions.System.Threading.Tasks.TaskExtensions;

namespace ElbeVia.ViewModel.ViewModels
{
    /// <summary>
    /// View model that wraps one MergedBrowserSetting for the UI and forwards its change events as
    /// property change notifications.
    /// </summary>
    public class MergedBrowserSettingViewModel : BaseViewModel
    {
        /// <summary>
        ///     Referenced MergedBrowserSetting class
        /// </summary>
        private readonly MergedBrowserSetting _mergedBrowserSetting;

        /// <summary>
        ///     Language prefix
        /// </summary>
        private const string LanguagePrefix = "ElbeVia.Setting.";

        #region Properties

        /// <summary>
        ///     The MergedBrowserSettingType
        /// </summary>
        public BrowserType BrowserType => _mergedBrowserSetting.BrowserType;

        /// <summary>
        ///     The MergedBrowserSettingType
        /// </summary>
        public BrowserSettingType SettingType => _mergedBrowserSetting.SettingType;

        /// <summary>
        ///     The value of the setting
        /// </summary>
        public bool Value => _mergedBrowserSetting.Value;

        /// <summary>
        ///     The preferred value of this setting
        /// </summary>
        public bool PreferredValue => _mergedBrowserSetting.PreferredValue;

        /// <summary>
        ///     Determines whether the value is preferred by user
        /// </summary>
        public bool IsUserPreferredValue => _mergedBrowserSetting.IsUserPreferredValue;

        /// <summary>
        ///     Determines whether the value is set to preferred value
        /// </summary>
        public bool IsSetToPreferredValue => _mergedBrowserSetting.IsSetToPreferredValue;

        /// <summary>
        ///     The friendly setting title
        /// </summary>
        public string Title => $"{LanguagePrefix}{_mergedBrowserSetting.Title}";

        /// <summary>
        ///     The friendly setting description
        /// </summary>
        public string Description => $"{LanguagePrefix}{_mergedBrowserSetting.Description}";

        /// <summary>
        ///     The friendly setting long description
        /// </summary>
        public string LongDescription => $"{LanguagePrefix}{_mergedBrowserSetting.LongDescription}";

        /// <summary>
        /// Sorts by the translated title, so the order follows the current UI language.
        /// </summary>
        public string SortingName => AbstractApplication.Language.GetTranslation(Title);

        /// <summary>
        ///     Toggle setting
        /// </summary>
        public ICommand ToggleCommand { get; set; }

        #endregion Properties

        public MergedBrowserSettingViewModel(MergedBrowserSetting mergedBrowserSetting)
        {
            _mergedBrowserSetting = mergedBrowserSetting;
            InitListener();

            // There is no CanExecute, so the toggle is always enabled, even while a toggle is
            // still running.
            ToggleCommand = new RelayCommand(Toggle);
        }

        /// <summary>
        ///     Initializes MergedBrowserSetting listener
        /// </summary>
        private void InitListener()
        {
            _mergedBrowserSetting.PreferredValueChanged += OnPreferredValueChanged;
            _mergedBrowserSetting.ValueChanged += OnValueChanged;
        }

        /// <summary>
        ///     Fires if setting was toggled
        /// </summary>
        /// <param name="sender">MergedBrowserSetting instance</param>
        /// <param name="oldValue">The old value</param>
        /// <param name="newValue">The new value</param>
        private void OnValueChanged(object sender, bool oldValue, bool newValue)
        {
            // IsSetToPreferredValue compares Value with the preference, so it must be raised
            // together with Value.
            InvokePropertyChanged(nameof(Value));
            InvokePropertyChanged(nameof(IsSetToPreferredValue));
        }

        /// <summary>
        ///     Fires if PreferredValue was toggled
        /// </summary>
        /// <param name="sender">MergedBrowserSetting instance</param>
        /// <param name="oldValue">The old value</param>
        /// <param name="newValue">The new value</param>
        private void OnPreferredValueChanged(object sender, bool oldValue, bool newValue)
        {
            InvokePropertyChanged(nameof(PreferredValue));
            InvokePropertyChanged(nameof(IsUserPreferredValue));
            // Every property that depends on the preference is raised so bindings do not show
            // stale values.
            InvokePropertyChanged(nameof(IsSetToPreferredValue));
        }

        /// <summary>
        ///     Refresh setting
        /// </summary>
        public void RefreshSetting()
        {
            _mergedBrowserSetting.Refresh();
        }

        /// <summary>
        ///     Toggles the setting
        /// </summary>
        /// <param name="obj">ToggleButtonUserControl</param>
        private void Toggle(object obj)
        {
            // The view must pass the ToggleButtonUserControl as CommandParameter; without it
            // nothing is toggled and only a debug line is logged.
            ToggleButtonUserControl button = obj as ToggleButtonUserControl;
            if (button == null)
                AbstractApplication.Log?.Debug($"Missing CommandParameter for ToggleButtonUserControl ({BrowserType.ToString()}, {SettingType.ToString()})");
            else
            {
                button.Processing = true;
                // Value is read when the worker runs, not when the user clicks, and the setting is
                // flipped to its opposite.
                AbCommonsExtension.LogExceptions(Task.Factory.StartNew(() => _mergedBrowserSetting.Toggle(!Value)), AbstractApplication.Log)
                    .ContinueWith(task =>
                    {
                        // Runs on the UI context once the task ends, whether the toggle succeeded
                        // or failed.
                        button.Processing = false;
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        public override string ToString()
        {
            return $"Merged Browser Setting {_mergedBrowserSetting.SettingType.ToString()}" +
                   $" Type: {_mergedBrowserSetting.BrowserType.ToString()}";
        }
    }
}
