/*
 * Wraps a BaseCleaning model for the UI. It exposes the model's preferred value, its types and
 * resource keys, and commands to toggle the suggestion and to show or hide its long description.
 * Title, Description and LongDescription return translation keys made by prefixing
 * "ElbeVia.Cleaning." to the model's strings; only SortingName resolves a key into translated
 * text. Preferred value changes in the model are relayed as PropertyChanged for PreferredValue and
 * IsUserPreferredValue. Long-description requests go through a static event shared by every
 * instance.
 */
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using AntiBrowserSpyLibrary.Manager.Static;
using AntiBrowserSpyLibrary.Models.Cleaning;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyLibrary.Utils.Delegates;

namespace ElbeVia.ViewModel.ViewModels
{
    public class BaseCleaningViewModel : BaseViewModel
    {
        #region Events

        /// <summary>
        /// Raised with the sender, a title key, a long description key and a default-on flag.
        /// Hiding raises it with empty strings and false.
        /// </summary>
        public static event DescriptionDelegate ShowLongDescriptionEvent;

        #endregion
 
        #region private fields

        private readonly BaseCleaning _baseCleaning;
        private const string LanguagePrefix = "ElbeVia.Cleaning.";

        #endregion

        #region Commands

        #region public ToggleSuggestion ICommand

        public ICommand ToggleSuggestionCommand { get; set; }

        #endregion

        #region public ShowLongDesription ICommand

        public ICommand ShowLongDescriptionCommand { get; set; }

        #endregion

        #region public ICommand HideLongDescriptionCommand

        public ICommand HideLongDescriptionCommand { get; set; }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// These properties read the model on every access and cache nothing.
        /// </summary>
        public CleaningResult PreferredValue => _baseCleaning.PreferredValue;
        public bool IsUserPreferredValue => _baseCleaning.IsUserPreferredValue();
        public GoogleCleaningType GoogleCleaningType => _baseCleaning.GoogleCleaningType;
        public BrowserCleaningType BrowserCleaningType => _baseCleaning.BrowserCleaningType;
        public string Title => LanguagePrefix + _baseCleaning.Title;
        public string Description => LanguagePrefix + _baseCleaning.Description;
        public string LongDescription => LanguagePrefix + _baseCleaning.LongDescription;
        /// <summary>
        /// Translates the Title key through the application language service on each read, for
        /// example "ElbeVia.Cleaning." plus the model title.
        /// </summary>
        public string SortingName => AbstractApplication.Language.GetTranslation(Title);
        public bool IsSupportedByGRadar => GRadarSupportCheck();

        #endregion

        public BaseCleaningViewModel(BaseCleaning baseCleaning)
        {
            // In design mode _baseCleaning stays null, so any property or command used there
            // would throw.
            if (HelpProvider.IsDesign)
                return;

            _baseCleaning = baseCleaning;
            // Subscribing keeps both value properties in step however the model's preferred value
            // changes, including through ToggleSuggestion.
            _baseCleaning.PreferredValueChanged += OnPreferredValueChanged;

            InitCommands();
        }

        #region private methods

        private void OnPreferredValueChanged(object sender, CleaningResult oldValue, CleaningResult newValue)
        {
            InvokePropertyChanged(nameof(PreferredValue));
            InvokePropertyChanged(nameof(IsUserPreferredValue));
        }
        #region init

        private void InitCommands()
        {
            ToggleSuggestionCommand = new RelayCommand(ToggleSuggestion);
            ShowLongDescriptionCommand = new RelayCommand(ShowLongDescription);
            HideLongDescriptionCommand = new RelayCommand(HideLongDescription);
        }
        #endregion

        /// <summary>
        /// Command entry point; the command parameter is ignored.
        /// </summary>
        private void ToggleSuggestion(object obj)
        {
            ToggleSuggestion();
        }

        public void ToggleSuggestion()
        {
            // The toggle passes whether the cleaning is currently Adopt. The overload below lets
            // a caller compare against any CleaningResult.
            _baseCleaning.TogglePreferredValue(PreferredValue == CleaningResult.Adopt);
        }

        /// <summary>
        /// ToggleSuggestion(CleaningResult.Adopt) does the same as the parameterless form.
        /// </summary>
        public void ToggleSuggestion(CleaningResult value)
        {
            _baseCleaning.TogglePreferredValue(PreferredValue == value);
        }

        /// <summary>
        /// Asks the model to recompute its preferred value; PropertyChanged follows only if the
        /// model raises PreferredValueChanged.
        /// </summary>
        public void RefreshSuggestion()
        {
            _baseCleaning.RefreshPreferredValue();
        }

        private void ShowLongDescription(object obj)
        {
            // The last argument tells the listener whether this cleaning is enabled by default.
            ShowLongDescriptionEvent?.Invoke(this, Title, LongDescription, _baseCleaning.GetDefaultPreferredValue() == CleaningResult.Adopt);
        }

        private void HideLongDescription(object obj)
        {
            ShowLongDescriptionEvent?.Invoke(this, "", "", false);
        }

        /// <summary>
        /// Any Google cleaning type counts as supported. Otherwise the browser cleaning type's
        /// integer value must be 1 to 5 or 9 to 10. For example, 3 and 10 are supported, while 0, 7
        /// and 11 are not.
        /// </summary>
        private bool GRadarSupportCheck()
        {
            if (_baseCleaning.GoogleCleaningType != GoogleCleaningType.None)
                return true;

            if ((((int) _baseCleaning.BrowserCleaningType) > 0 && ((int) _baseCleaning.BrowserCleaningType) <= 5) || ((((int) _baseCleaning.BrowserCleaningType) >= 9) && ((int) _baseCleaning.BrowserCleaningType) < 11))
                return true;

            return false;
        }
        #endregion

        /// <summary>
        /// Returns the model's own string form.
        /// </summary>
        public override string ToString()
        {
            return _baseCleaning.ToString();
        }
    }
}
