// Plain stand-in for the maker's engine (AntiBrowserSpyLibrary): browsers and Google products with
// their settings and cleanings, held in memory. Counts derive from that state, and every change
// raises the events that the program listens to.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AntiBrowserSpyLibrary.Interfaces.Cookies;
using AntiBrowserSpyLibrary.Manager.Static;
using AntiBrowserSpyLibrary.Models.Cleaning;
using AntiBrowserSpyLibrary.Models.Cookies;
using AntiBrowserSpyLibrary.Models.Setting;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyLibrary.Utils.Delegates;

namespace AntiBrowserSpyLibrary.Models
{
    /// <summary>
    /// What a browser and a Google product share: settings against suggested values, cleanings,
    /// and the counts of those that need attention.
    /// </summary>
    public abstract class BaseEntity
    {
        private int _wrongSettingsCount;
        private int _openCleaningCount;
        private bool _isActive;

        public event DefaultDelegate ActiveStatusChanged;
        public event IntChangedDelegate WrongSettingsCountChanged;
        public event IntChangedDelegate OpenCleaningCountChanged;

        public string Name { get; protected set; }
        public string Version { get; protected set; }
        public bool IsInstalled { get; protected set; } = true;

        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value) return;
                _isActive = value;
                ActiveStatusChanged?.Invoke(this);
            }
        }

        protected abstract IEnumerable<EntitySetting> EntitySettings { get; }
        protected abstract IEnumerable<EntityCleaning> EntityCleanings { get; }

        public int WrongSettingsCount => EntitySettings.Count(x => !x.IsSetToPreferredValue);

        public int OpenCleaningCount => EntityCleanings.Count(x => x.PreferredValue == CleaningResult.Adopt && x.IsCleanNeeded());

        public void SetSettingsToPreferred()
        {
            foreach (var setting in EntitySettings.Where(x => !x.IsSetToPreferredValue).ToList())
            {
                setting.Toggle(setting.PreferredValue);
            }
        }

        public void PerformCleaning()
        {
            foreach (var cleaning in EntityCleanings.Where(x => x.PreferredValue == CleaningResult.Adopt && x.IsCleanNeeded()).ToList())
            {
                cleaning.PerformCleaning();
            }
        }

        /// <summary>
        /// Raises the count events whose count changed since the last call.
        /// </summary>
        internal void UpdateCounts()
        {
            var oldWrong = _wrongSettingsCount;
            var oldOpen = _openCleaningCount;
            _wrongSettingsCount = WrongSettingsCount;
            _openCleaningCount = OpenCleaningCount;
            if (oldWrong != _wrongSettingsCount)
            {
                WrongSettingsCountChanged?.Invoke(this, oldWrong, _wrongSettingsCount);
            }
            if (oldOpen != _openCleaningCount)
            {
                OpenCleaningCountChanged?.Invoke(this, oldOpen, _openCleaningCount);
            }
        }
    }

    public class BrowserProfile
    {
        public event DefaultDelegate SettingsChanged;

        public BrowserType BrowserType { get; }
        public string Name { get; }
        public string FullPath { get; }
        public bool IsRelative => true;
        public string FolderName => Path.GetFileName(FullPath);
        public ICookieProvider CookieProvider { get; }

        /// <summary>
        /// The browser's own value of each setting.
        /// </summary>
        public Dictionary<BrowserSettingType, bool> Settings { get; }

        /// <summary>
        /// Whether data is left that a cleaning of that type would remove.
        /// </summary>
        public Dictionary<BrowserCleaningType, bool> CleaningData { get; }

        private bool _preferencesSyncEnabled = true;

        public List<CookieListItem> Cookies => CookieProvider.Cookies.ToList();
        public List<CookieListItem> GoogleCookies => Cookies.Where(IsGoogleCookie).ToList();
        public List<CookieListItem> YouTubeCookies => Cookies.Where(IsYouTubeCookie).ToList();
        public int CookieCount => Cookies.Count;
        public int GoogleCookieCount => GoogleCookies.Count;
        public int YouTubeCookieCount => YouTubeCookies.Count;

        public BrowserProfile(BrowserType browserType, string fullPath, ICookieProvider cookieProvider,
            Dictionary<BrowserSettingType, bool> settings, IEnumerable<BrowserCleaningType> cleaningTypes)
        {
            BrowserType = browserType;
            FullPath = fullPath;
            Name = Path.GetFileName(fullPath);
            CookieProvider = cookieProvider;
            Settings = settings;
            CleaningData = cleaningTypes.ToDictionary(x => x, x => true);
        }

        private static bool IsGoogleCookie(CookieListItem cookie) => cookie.Source.ToLower().Contains("google");

        private static bool IsYouTubeCookie(CookieListItem cookie) =>
            cookie.Source.ToLower().Contains("youtube") || cookie.Source.ToLower().Contains("ytimg");

        public void RefreshSettings() => SettingsChanged?.Invoke(this);

        public void RefreshSettingsPreferredValues() => SettingsChanged?.Invoke(this);

        public bool IsPreferencesSyncEnabled() => _preferencesSyncEnabled;

        public bool DisablePreferencesSync()
        {
            _preferencesSyncEnabled = false;
            return true;
        }

        public Dictionary<BrowserSettingType, bool> SetSettingsToPreferredValues()
        {
            foreach (var type in Settings.Keys.ToList())
            {
                Settings[type] = SuggestionManager.Get(type).PreferredValue;
            }
            SettingsChanged?.Invoke(this);
            return Settings.Keys.ToDictionary(x => x, x => true);
        }

        public Dictionary<BrowserCleaningType, bool> PerformCleaning()
        {
            var cleaned = CleaningData.Keys.Where(x => SuggestionManager.Get(x).PreferredValue == CleaningResult.Adopt).ToList();
            foreach (var type in cleaned)
            {
                CleaningData[type] = false;
            }
            SettingsChanged?.Invoke(this);
            return cleaned.ToDictionary(x => x, x => true);
        }

        public CleaningResult IsCookiesCleanNeeded() => CookieCount > 0 ? CleaningResult.Adopt : CleaningResult.Avoid;
        public CleaningResult IsGoogleCookiesCleanNeeded() => GoogleCookieCount > 0 ? CleaningResult.Adopt : CleaningResult.Avoid;
        public CleaningResult IsYouTubeCookiesCleanNeeded() => YouTubeCookieCount > 0 ? CleaningResult.Adopt : CleaningResult.Avoid;

        public bool CleanCookies() => CookieProvider.RemoveCookies(x => true);
        public bool CleanGoogleCookies() => CookieProvider.RemoveCookies(IsGoogleCookie);
        public bool CleanYouTubeCookies() => CookieProvider.RemoveCookies(IsYouTubeCookie);
    }

    public class BrowserEntity : BaseEntity
    {
        private readonly Timer _activeCheckTimer;

        public event ProfilesChangedDelegate ProfilesChanged;

        public BrowserType BrowserType { get; }
        public List<BrowserProfile> Profiles { get; }
        public List<MergedBrowserSetting> MergedBrowserSettings { get; }
        public List<MergedBrowserCleaning> MergedBrowserCleanings { get; }

        protected override IEnumerable<EntitySetting> EntitySettings => MergedBrowserSettings;
        protected override IEnumerable<EntityCleaning> EntityCleanings => MergedBrowserCleanings;

        /// <summary>
        /// IsActive follows whether a process of that name runs, checked every two seconds.
        /// </summary>
        public BrowserEntity(BrowserType browserType, string name, string version, List<BrowserProfile> profiles, string processName)
        {
            BrowserType = browserType;
            Name = name;
            Version = version;
            Profiles = profiles;
            var first = profiles.First();
            MergedBrowserSettings = first.Settings.Keys.Select(x => new MergedBrowserSetting(this, x)).ToList();
            MergedBrowserCleanings = first.CleaningData.Keys.Select(x => new MergedBrowserCleaning(this, x)).ToList();
            foreach (var profile in profiles)
            {
                profile.SettingsChanged += sender =>
                {
                    MergedBrowserSettings.ForEach(x => x.Refresh());
                    MergedBrowserCleanings.ForEach(x => x.Refresh());
                    UpdateCounts();
                };
            }
            UpdateCounts();
            _activeCheckTimer = new Timer(state => IsActive = Process.GetProcessesByName(processName).Length > 0, null, 0, 2000);
        }
    }

    public class GoogleEntity : BaseEntity
    {
        public GoogleType GoogleType { get; }
        public List<GoogleSetting> Settings { get; }
        public List<GoogleCleaning> Cleanings { get; }

        protected override IEnumerable<EntitySetting> EntitySettings => Settings;
        protected override IEnumerable<EntityCleaning> EntityCleanings => Cleanings;

        public GoogleEntity(GoogleType googleType, string name, GoogleSettingType settingType, GoogleCleaningType cleaningType)
        {
            GoogleType = googleType;
            Name = name;
            Version = "1.0";
            Settings = new List<GoogleSetting> { new GoogleSetting(this, settingType) };
            Cleanings = new List<GoogleCleaning> { new GoogleCleaning(this, cleaningType) };
            UpdateCounts();
        }
    }
}

namespace AntiBrowserSpyLibrary.Models.Setting
{
    /// <summary>
    /// A setting of an entity, compared with the suggested value of its type.
    /// </summary>
    public abstract class EntitySetting
    {
        protected readonly BaseEntity Entity;
        protected readonly BaseSetting Suggestion;

        public event BoolChangedDelegate PreferredValueChanged;
        public event BoolChangedDelegate ValueChanged;

        public abstract bool Value { get; }
        public bool PreferredValue => Suggestion.PreferredValue;
        public bool IsUserPreferredValue => Suggestion.IsUserPreferredValue();
        public bool IsSetToPreferredValue => Value == PreferredValue;
        public string Title => Suggestion.Title;
        public string Description => Suggestion.Description;
        public string LongDescription => Suggestion.LongDescription;

        protected EntitySetting(BaseEntity entity, BaseSetting suggestion)
        {
            Entity = entity;
            Suggestion = suggestion;
            Suggestion.PreferredValueChanged += (sender, oldValue, newValue) =>
            {
                PreferredValueChanged?.Invoke(this, oldValue, newValue);
                Entity.UpdateCounts();
            };
        }

        protected abstract void Write(bool value);

        public bool Toggle(bool value)
        {
            var oldValue = Value;
            Write(value);
            ValueChanged?.Invoke(this, oldValue, Value);
            Entity.UpdateCounts();
            return true;
        }

        public void Refresh()
        {
            ValueChanged?.Invoke(this, Value, Value);
        }
    }

    public class MergedBrowserSetting : EntitySetting
    {
        private readonly BrowserEntity _browserEntity;

        public BrowserType BrowserType => _browserEntity.BrowserType;
        public BrowserSettingType SettingType { get; }

        /// <summary>
        /// On only when it is on in every profile.
        /// </summary>
        public override bool Value => _browserEntity.Profiles.All(x => x.Settings[SettingType]);

        public MergedBrowserSetting(BrowserEntity browserEntity, BrowserSettingType settingType)
            : base(browserEntity, SuggestionManager.Get(settingType))
        {
            _browserEntity = browserEntity;
            SettingType = settingType;
        }

        protected override void Write(bool value) => _browserEntity.Profiles.ForEach(x => x.Settings[SettingType] = value);
    }

    public class GoogleSetting : EntitySetting
    {
        private bool _value = true;

        public GoogleType GoogleType { get; }
        public GoogleSettingType SettingType { get; }
        public override bool Value => _value;

        public GoogleSetting(GoogleEntity googleEntity, GoogleSettingType settingType)
            : base(googleEntity, SuggestionManager.Get(settingType))
        {
            GoogleType = googleEntity.GoogleType;
            SettingType = settingType;
        }

        protected override void Write(bool value) => _value = value;
    }
}

namespace AntiBrowserSpyLibrary.Models.Cleaning
{
    /// <summary>
    /// A cleaning of an entity: Value is Adopt once nothing is left to clean, Avoid while data is left.
    /// </summary>
    public abstract class EntityCleaning
    {
        protected readonly BaseEntity Entity;
        protected readonly BaseCleaning Suggestion;

        public event CleaningResultChangedDelegate PreferredValueChanged;
        public event CleaningResultChangedDelegate CleaningResultChanged;

        public abstract CleaningResult Value { get; }
        public CleaningResult PreferredValue => Suggestion.PreferredValue;
        public bool IsUserPreferredValue => Suggestion.IsUserPreferredValue();
        public bool IsSetToPreferredValue => Value == PreferredValue;
        public string Title => Suggestion.Title;
        public string Description => Suggestion.Description;
        public string LongDescription => Suggestion.LongDescription;

        protected EntityCleaning(BaseEntity entity, BaseCleaning suggestion)
        {
            Entity = entity;
            Suggestion = suggestion;
            Suggestion.PreferredValueChanged += (sender, oldValue, newValue) =>
            {
                PreferredValueChanged?.Invoke(this, oldValue, newValue);
                Entity.UpdateCounts();
            };
        }

        public bool IsCleanNeeded() => Value == CleaningResult.Avoid;

        protected abstract void Clean();

        public bool PerformCleaning()
        {
            var oldValue = Value;
            Clean();
            CleaningResultChanged?.Invoke(this, oldValue, Value);
            Entity.UpdateCounts();
            return true;
        }

        public void Refresh()
        {
            CleaningResultChanged?.Invoke(this, Value, Value);
        }
    }

    public class MergedBrowserCleaning : EntityCleaning
    {
        private readonly BrowserEntity _browserEntity;

        public BrowserType BrowserType => _browserEntity.BrowserType;
        public BrowserCleaningType CleaningType { get; }

        public override CleaningResult Value =>
            _browserEntity.Profiles.Any(x => x.CleaningData[CleaningType]) ? CleaningResult.Avoid : CleaningResult.Adopt;

        public MergedBrowserCleaning(BrowserEntity browserEntity, BrowserCleaningType cleaningType)
            : base(browserEntity, SuggestionManager.Get(cleaningType))
        {
            _browserEntity = browserEntity;
            CleaningType = cleaningType;
        }

        protected override void Clean() => _browserEntity.Profiles.ForEach(x => x.CleaningData[CleaningType] = false);
    }

    public class GoogleCleaning : EntityCleaning
    {
        private bool _dataLeft = true;

        public GoogleType GoogleType { get; }
        public GoogleCleaningType CleaningType { get; }
        public override CleaningResult Value => _dataLeft ? CleaningResult.Avoid : CleaningResult.Adopt;

        public GoogleCleaning(GoogleEntity googleEntity, GoogleCleaningType cleaningType)
            : base(googleEntity, SuggestionManager.Get(cleaningType))
        {
            GoogleType = googleEntity.GoogleType;
            CleaningType = cleaningType;
        }

        protected override void Clean() => _dataLeft = false;
    }
}
