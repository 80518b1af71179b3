/*
 * Lists the cleanings offered as suggestions and resets the user's changes to them. The list is
 * built once from SuggestionManager.BaseCleanings, skipping five cache, cookie, app data and
 * extension cache types, and each kept item is wrapped in a BaseCleaningViewModel. Reset toggles
 * every cleaning whose IsUserPreferredValue is true. The command does this on a background task
 * behind the main window's progress overlay, and the public overload does it synchronously.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using AbCommons.Extensions.System.Threading.Tasks;
using AntiBrowserSpyLibrary.Manager.Static;
using AntiBrowserSpyLibrary.Utils;

namespace ElbeVia.ViewModel.ViewModels
{
    public class CleaningSuggestionViewModel : BaseViewModel
    {
        #region private fields

        /// <summary>
        /// Gives access to MainWindowViewModel for the progress overlay; it stays null in design
        /// mode.
        /// </summary>
        private readonly ElbeViaBaseViewModel _elbeViaBaseViewModel;

        private ObservableCollection<BaseCleaningViewModel> _cleanings;

        #endregion
        #region Properties

        public ObservableCollection<BaseCleaningViewModel> Cleanings
        {
            get => _cleanings;
            set => SetProperty(ref _cleanings, value);
        }

        #endregion

        #region ICommands

        public ICommand ResetCleaningSuggestionsCommand { get; set; }

        #endregion

        public CleaningSuggestionViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel)
        {
            if (HelpProvider.IsDesign)
                return;

            _elbeViaBaseViewModel = elbeViaBaseViewModel;

            InitCleanings();

            ResetCleaningSuggestionsCommand = new RelayCommand(ResetCleaningSuggestions);
        }

        #region private methods

        private void InitCleanings()
        {

            var cleanings = new List<BaseCleaningViewModel>();
            foreach (var item in SuggestionManager.BaseCleanings)
            {
                if (item.BrowserCleaningType == BrowserCleaningType.Cookies ||
                    item.BrowserCleaningType == BrowserCleaningType.GpuCache ||
                    item.BrowserCleaningType == BrowserCleaningType.Cache ||
                    item.BrowserCleaningType == BrowserCleaningType.AppData ||
                    item.BrowserCleaningType == BrowserCleaningType.ExtensionCache)
                    continue;

                cleanings.Add(new BaseCleaningViewModel(item));
            }

            // The whole list is assigned at once, so SetProperty raises one change notification
            // rather than one per item.
            Cleanings = new ObservableCollection<BaseCleaningViewModel>(cleanings);
        }
   

        /// <summary>
        /// The overlay is shown on the calling thread before the task starts. The continuation has
        /// no status filter, so it hides the overlay on the UI context even after a failed task.
        /// </summary>
        private void ResetCleaningSuggestions(object obj)
        {
            _elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = true;
            Task.Factory.StartNew(() =>
            {
                // Where is lazy, so each item is tested just before it is toggled, and each
                // user-changed item is toggled exactly once. With three of ten cleanings changed
                // by the user, three toggles run.
                var optimizedCleanings = Cleanings.Where((x) => x.IsUserPreferredValue);
                foreach (var item in optimizedCleanings)
                {
                    item.ToggleSuggestion();
                }
            }).LogExceptions(AbstractApplication.Log).ContinueWith((task) =>
            {
                _elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Does the same work on the calling thread, without the overlay.
        /// </summary>
        public void ResetCleaningSuggestions()
        {
            var optimizedCleanings = Cleanings.Where((x) => x.IsUserPreferredValue);
            foreach (var item in optimizedCleanings)
            {
                item.ToggleSuggestion();
            }
        }
        #endregion
    }
}
