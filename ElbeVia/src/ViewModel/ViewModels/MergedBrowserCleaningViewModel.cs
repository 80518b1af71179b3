using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.Extensions;
using AbCommons.ViewModels;
using AbDefault;
using AntiBrowserSpyLibrary.Models.Cleaning;
using AntiBrowserSpyLibrary.Utils;
using ElbeVia.Commons.Controls;
using ElbeVia.View.Dialogs;
using AbCommonsExtension = AbCommons.Extensions.System.Threading.Tasks.TaskExtensions;

namespace ElbeVia.ViewModel.ViewModels
{
    /// <summary>
    /// View model that wraps one MergedBrowserCleaning for the UI and forwards its change events as
    /// property change notifications.
    /// </summary>
    public class MergedBrowserCleaningViewModel : BaseViewModel
    {
        /// <summary>
        ///     Referenced MergedBrowserCleaning class
        /// </summary>
        private readonly MergedBrowserCleaning _mergedBrowserCleaning;

        /// <summary>
        ///     Language prefix
        /// </summary>
        private const string LanguagePrefix = "ElbeVia.Cleaning.";

        /// <summary>
        ///     Determines whether a warning should be shown
        /// </summary>
        private bool _showWarning;

        /// <summary>
        ///     Determines whether a warning should be shown
        /// </summary>
        public bool ShowWarning
        {
            get => _showWarning;
            set => SetProperty(ref _showWarning, value);
        }

        #region Properties

        /// <summary>
        ///     The MergedBrowserCleaningType
        /// </summary>
        public BrowserType BrowserType => _mergedBrowserCleaning.BrowserType;

        /// <summary>
        ///     The MergedBrowserCleaningType
        /// </summary>
        public BrowserCleaningType CleaningType => _mergedBrowserCleaning.CleaningType;

        /// <summary>
        ///     The value indicating want to clean or not
        /// </summary>
        public CleaningResult Value => _mergedBrowserCleaning.Value;

        /// <summary>
        ///     The preferred value to clean or not
        /// </summary>
        public CleaningResult PreferredValue => _mergedBrowserCleaning.PreferredValue;

        /// <summary>
        ///     Determines whether the value is preferred by user
        /// </summary>
        public bool IsUserPreferredValue => _mergedBrowserCleaning.IsUserPreferredValue;

        /// <summary>
        ///     Determines whether the value is set to preferred value
        /// </summary>
        public bool IsSetToPreferredValue => _mergedBrowserCleaning.IsSetToPreferredValue;

        /// <summary>
        ///     The friendly cleaning title
        /// </summary>
        public string Title => $"{LanguagePrefix}{_mergedBrowserCleaning.Title}";

        /// <summary>
        ///     The friendly cleaning description
        /// </summary>
        public string Description => $"{LanguagePrefix}{_mergedBrowserCleaning.Description}";

        /// <summary>
        ///     The friendly cleaning long description
        /// </summary>
        public string LongDescription => $"{LanguagePrefix}{_mergedBrowserCleaning.LongDescription}";

        /// <summary>
        /// Sorts by the translated title, so the order follows the current UI language and not the
        /// raw language key.
        /// </summary>
        public string SortingName => AbstractApplication.Language.GetTranslation(Title);

        /// <summary>
        ///     Execute cleaning action
        /// </summary>
        public ICommand PerformCleaningCommand { get; set; }

        #endregion Properties

        public MergedBrowserCleaningViewModel(MergedBrowserCleaning mergedBrowserCleaning)
        {
            _mergedBrowserCleaning = mergedBrowserCleaning;
            // Listeners are attached before ShowWarning is first set, so a preferred value change
            // from here on keeps the warning in step.
            InitListener();
            // A warning is shown when the preferred state is Avoid, because cleaning then
            // runs against the user's preference.
            ShowWarning = PreferredValue == CleaningResult.Avoid;

            // The button is enabled only while the wrapped cleaning reports that a clean is
            // needed.
            PerformCleaningCommand = new RelayCommand(PerformCleaning, CanPerformCleaning);
        }

        /// <summary>
        ///     Initializes MergedBrowserCleaning listener
        /// </summary>
        private void InitListener()
        {
            _mergedBrowserCleaning.PreferredValueChanged += OnPreferredValueChanged;
            _mergedBrowserCleaning.CleaningResultChanged += OnCleaningResultChanged;
        }

        /// <summary>
        ///     Fires if PreferredValue was cleaned
        /// </summary>
        /// <param name="sender">MergedBrowserSetting instance</param>
        /// <param name="oldValue">The old value</param>
        /// <param name="newValue">The new value</param>
        private void OnPreferredValueChanged(object sender, CleaningResult oldValue, CleaningResult newValue)
        {
            // Recomputed here because ShowWarning is stored, not derived, and would otherwise keep
            // the value from construction.
            ShowWarning = PreferredValue == CleaningResult.Avoid;
            InvokePropertyChanged(nameof(PreferredValue));
            InvokePropertyChanged(nameof(IsUserPreferredValue));
            // IsSetToPreferredValue depends on PreferredValue, so bindings on it must be told as
            // well.
            InvokePropertyChanged(nameof(IsSetToPreferredValue));
        }

        /// <summary>
        ///     Fires if CleaningResult was Cleaned
        /// </summary>
        /// <param name="sender">MergedBrowserSetting instance</param>
        /// <param name="oldValue">The old value</param>
        /// <param name="newValue">The new value</param>
        private void OnCleaningResultChanged(object sender, CleaningResult oldValue, CleaningResult newValue)
        {
            // IsSetToPreferredValue depends on Value, so bindings on it must be told as well.
            InvokePropertyChanged(nameof(Value));
            InvokePropertyChanged(nameof(IsSetToPreferredValue));
        }

        /// <summary>
        ///     Refresh cleaning action
        /// </summary>
        public void RefreshCleaning()
        {
            _mergedBrowserCleaning.Refresh();
        }

        /// <summary>
        ///     Expected functionality of CanExecute
        /// </summary>
        /// <param name="obj">NotUsed</param>
        /// <returns>Determines whether perform cleaning</returns>
        private bool CanPerformCleaning(object obj)
        {
            // WPF calls this on requery, so the result can change only after
            // CommandManager.InvalidateRequerySuggested runs.
            return _mergedBrowserCleaning.IsCleanNeeded();
        }

        /// <summary>
        ///     Execute cleaning action
        /// </summary>
        /// <param name="obj">CleaningButton</param>
        private void PerformCleaning(object obj)
        {
            // The view must pass the CleaningButton as CommandParameter; without it nothing is
            // cleaned and only a debug line is logged.
            CleaningButton button = obj as CleaningButton;
            if (button == null)
                AbstractApplication.Log?.Debug($"Missing CommandParameter for CleaningButton ({BrowserType.ToString()}, {CleaningType.ToString()})");
            else
            {
                // The user must confirm explicitly; closing the dialog (null) counts the same as
                // cancelling (false).
                if (ShowWarning)
                {
                    // Owner is the window that holds the button, so the dialog stays modal to that
                    // window.
                    NotPreferredCleaningWarningDialog dialog = new NotPreferredCleaningWarningDialog { Owner = Window.GetWindow(button) };
                    if (dialog.ShowDialog() != true)
                        return;
                }
                // Processing is set on the UI thread before the work starts, so the button shows
                // its busy state at once.
                button.Processing = true;
                // Cleaning runs on a worker thread so the UI stays responsive; exceptions are
                // logged rather than rethrown.
                AbCommonsExtension.LogExceptions(Task.Factory.StartNew(() => _mergedBrowserCleaning.PerformCleaning()), AbstractApplication.Log)
                    .ContinueWith(task =>
                    {
                        // The continuation runs on the captured UI context, so it can touch the
                        // button; it runs whether the cleaning failed or not.
                        button.Processing = false;
                        // Forces CanPerformCleaning to be re-evaluated, since the cleaning may no
                        // longer be needed.
                        CommandManager.InvalidateRequerySuggested();
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        public override string ToString()
        {
            return $"Merged Browser Cleaning {_mergedBrowserCleaning.CleaningType.ToString()}" +
                   $" Type: {_mergedBrowserCleaning.BrowserType.ToString()}";
        }
    }
}
