/*
 * Exposes one GoogleCleaning to the view. It forwards the cleaning's values and turns its change
 * events into property notifications. It also offers a command that runs the cleaning on a pool
 * thread while the CleaningButton passed as parameter shows progress.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using AntiBrowserSpyLibrary.Models.Cleaning;
using AntiBrowserSpyLibrary.Utils;
using ElbeVia.Commons.Controls;
using AbCommonsExtension = AbCommons.Extensions.System.Threading.Tasks.TaskExtensions;

namespace ElbeVia.ViewModel.ViewModels
{
    /// <summary>
    /// Wraps one cleaning of a Google product, as MergedBrowserCleaningViewModel does for a browser.
    /// </summary>
    public class GoogleCleaningViewModel : BaseViewModel
    {
        private readonly GoogleCleaning _googleCleaning;

        private const string LanguagePrefix = "ElbeVia.Cleaning.";

        public GoogleType GoogleType => _googleCleaning.GoogleType;
        public GoogleCleaningType GoogleCleaningType => _googleCleaning.CleaningType;
        public CleaningResult Value => _googleCleaning.Value;
        public CleaningResult PreferredValue => _googleCleaning.PreferredValue;
        public bool IsSetToPreferredValue => _googleCleaning.IsSetToPreferredValue;
        /// <summary>
        /// Prefixes the library's text, so a title X becomes "ElbeVia.Cleaning.X"; Description
        /// works the same way.
        /// </summary>
        public string Title => $"{LanguagePrefix}{_googleCleaning.Title}";
        public string Description => $"{LanguagePrefix}{_googleCleaning.Description}";

        public ICommand PerformCleaningCommand { get; set; }

        public GoogleCleaningViewModel(GoogleCleaning googleCleaning)
        {
            _googleCleaning = googleCleaning;
            // IsSetToPreferredValue is raised by both events because it depends on both Value and
            // PreferredValue.
            _googleCleaning.CleaningResultChanged += (sender, oldValue, newValue) =>
            {
                InvokePropertyChanged(nameof(Value));
                InvokePropertyChanged(nameof(IsSetToPreferredValue));
            };
            _googleCleaning.PreferredValueChanged += (sender, oldValue, newValue) =>
            {
                InvokePropertyChanged(nameof(PreferredValue));
                InvokePropertyChanged(nameof(IsSetToPreferredValue));
            };
            // CanExecute asks IsCleanNeeded whenever WPF requeries, so the command is unavailable
            // while nothing needs cleaning.
            PerformCleaningCommand = new RelayCommand(PerformCleaning, obj => _googleCleaning.IsCleanNeeded());
        }

        /// <summary>
        /// Cleans; the parameter must be the CleaningButton, which shows the work.
        /// </summary>
        private void PerformCleaning(object obj)
        {
            if (!(obj is CleaningButton button))
            {
                AbstractApplication.Log?.Debug($"Missing CommandParameter for CleaningButton ({GoogleType}, {GoogleCleaningType})");
                return;
            }
            button.Processing = true;
            // The cleaning runs on the thread pool, but the continuation is bound to the caller's
            // synchronization context, so this method must be called from the UI thread, as a
            // click does.
            AbCommonsExtension.LogExceptions(Task.Factory.StartNew(() => _googleCleaning.PerformCleaning()), AbstractApplication.Log)
                .ContinueWith(task =>
                {
                    // Runs however the task ended, so the button does not stay busy. The requery
                    // makes WPF re-read IsCleanNeeded after the cleaning.
                    button.Processing = false;
                    CommandManager.InvalidateRequerySuggested();
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
