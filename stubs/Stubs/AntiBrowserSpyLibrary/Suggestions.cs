// Plain stand-in for the maker's engine (AntiBrowserSpyLibrary): the suggested (preferred) values of
// settings and cleanings, held in memory.
using System.Collections.Generic;
using System.Linq;
using AntiBrowserSpyLibrary.Models.Cleaning;
using AntiBrowserSpyLibrary.Models.Setting;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyLibrary.Utils.Delegates;

namespace AntiBrowserSpyLibrary.Models.Setting
{
    public class BaseSetting
    {
        private readonly bool _defaultPreferredValue;

        public event BoolChangedDelegate PreferredValueChanged;

        public BrowserSettingType BrowserSettingType { get; }
        public GoogleSettingType GoogleSettingType { get; }
        public string Title { get; }
        public string Description => Title + ".Desc";
        public string LongDescription => Title + ".LongDesc";
        public bool PreferredValue { get; private set; }

        public BaseSetting(BrowserSettingType browserSettingType, GoogleSettingType googleSettingType, bool defaultPreferredValue)
        {
            BrowserSettingType = browserSettingType;
            GoogleSettingType = googleSettingType;
            Title = googleSettingType == GoogleSettingType.None ? browserSettingType.ToString() : googleSettingType.ToString();
            _defaultPreferredValue = defaultPreferredValue;
            PreferredValue = defaultPreferredValue;
        }

        public bool GetDefaultPreferredValue() => _defaultPreferredValue;

        public bool IsUserPreferredValue() => PreferredValue != _defaultPreferredValue;

        /// <summary>
        /// Takes the new preferred value.
        /// </summary>
        public void TogglePreferredValue(bool value)
        {
            var oldValue = PreferredValue;
            PreferredValue = value;
            if (oldValue != value)
            {
                PreferredValueChanged?.Invoke(this, oldValue, value);
            }
        }

        public void RefreshPreferredValue()
        {
            PreferredValueChanged?.Invoke(this, PreferredValue, PreferredValue);
        }

        public override string ToString() => $"Setting {Title}: {PreferredValue}";
    }
}

namespace AntiBrowserSpyLibrary.Models.Cleaning
{
    public class BaseCleaning
    {
        private readonly CleaningResult _defaultPreferredValue;

        public event CleaningResultChangedDelegate PreferredValueChanged;

        public BrowserCleaningType BrowserCleaningType { get; }
        public GoogleCleaningType GoogleCleaningType { get; }
        public string Title { get; }
        public string Description => Title + ".Desc";
        public string LongDescription => Title + ".LongDesc";
        public CleaningResult PreferredValue { get; private set; }

        public BaseCleaning(BrowserCleaningType browserCleaningType, GoogleCleaningType googleCleaningType, CleaningResult defaultPreferredValue)
        {
            BrowserCleaningType = browserCleaningType;
            GoogleCleaningType = googleCleaningType;
            Title = googleCleaningType == GoogleCleaningType.None ? browserCleaningType.ToString() : googleCleaningType.ToString();
            _defaultPreferredValue = defaultPreferredValue;
            PreferredValue = defaultPreferredValue;
        }

        public CleaningResult GetDefaultPreferredValue() => _defaultPreferredValue;

        public bool IsUserPreferredValue() => PreferredValue != _defaultPreferredValue;

        /// <summary>
        /// Takes whether the cleaning is adopted now, and flips the preference.
        /// </summary>
        public void TogglePreferredValue(bool isAdopted)
        {
            var oldValue = PreferredValue;
            PreferredValue = isAdopted ? CleaningResult.Avoid : CleaningResult.Adopt;
            PreferredValueChanged?.Invoke(this, oldValue, PreferredValue);
        }

        public void RefreshPreferredValue()
        {
            PreferredValueChanged?.Invoke(this, PreferredValue, PreferredValue);
        }

        public override string ToString() => $"Cleaning {Title}: {PreferredValue}";
    }
}

namespace AntiBrowserSpyLibrary.Manager.Static
{
    public static class SuggestionManager
    {
        public static List<BaseSetting> BaseSettings { get; } = new List<BaseSetting>
        {
            new BaseSetting(BrowserSettingType.Completion, GoogleSettingType.None, false),
            new BaseSetting(BrowserSettingType.SavingUserNamesAndPasswords, GoogleSettingType.None, false),
            new BaseSetting(BrowserSettingType.SearchSuggestEnabled, GoogleSettingType.None, false),
            new BaseSetting(BrowserSettingType.NetworkPredictionDisabled, GoogleSettingType.None, true),
            new BaseSetting(BrowserSettingType.None, GoogleSettingType.EarthUsageStatistics, false),
            new BaseSetting(BrowserSettingType.None, GoogleSettingType.ToolbarPageRank, false)
        };

        public static List<BaseCleaning> BaseCleanings { get; } = new List<BaseCleaning>
        {
            new BaseCleaning(BrowserCleaningType.GoogleCookies, GoogleCleaningType.None, CleaningResult.Adopt),
            new BaseCleaning(BrowserCleaningType.YouTubeCookies, GoogleCleaningType.None, CleaningResult.Adopt),
            new BaseCleaning(BrowserCleaningType.InputsAndFormsData, GoogleCleaningType.None, CleaningResult.Adopt),
            new BaseCleaning(BrowserCleaningType.DeleteSavedFormsAndPasswords, GoogleCleaningType.None, CleaningResult.Adopt),
            new BaseCleaning(BrowserCleaningType.Cache, GoogleCleaningType.None, CleaningResult.Adopt),
            new BaseCleaning(BrowserCleaningType.History, GoogleCleaningType.None, CleaningResult.Adopt),
            new BaseCleaning(BrowserCleaningType.None, GoogleCleaningType.EarthCache, CleaningResult.Adopt),
            new BaseCleaning(BrowserCleaningType.None, GoogleCleaningType.ToolbarHistory, CleaningResult.Adopt)
        };

        internal static BaseSetting Get(BrowserSettingType type) => BaseSettings.First(x => x.BrowserSettingType == type);
        internal static BaseSetting Get(GoogleSettingType type) => BaseSettings.First(x => x.GoogleSettingType == type);
        internal static BaseCleaning Get(BrowserCleaningType type) => BaseCleanings.First(x => x.BrowserCleaningType == type);
        internal static BaseCleaning Get(GoogleCleaningType type) => BaseCleanings.First(x => x.GoogleCleaningType == type);
    }
}
