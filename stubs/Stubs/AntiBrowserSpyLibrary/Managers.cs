// Plain stand-in for the maker's engine (AntiBrowserSpyLibrary): the entities it finds on the machine,
// here one installed Google Chrome with one profile, Google Earth and Google Toolbar.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AntiBrowserSpyLibrary.Interfaces.Cookies;
using AntiBrowserSpyLibrary.Models;
using AntiBrowserSpyLibrary.Models.Cookies;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Manager
{
    public class LibraryManager
    {
        private static readonly Lazy<LibraryManager> LazyInstance = new Lazy<LibraryManager>(() => new LibraryManager());

        public static LibraryManager Instance => LazyInstance.Value;

        public EntityManager EntityManager { get; } = new EntityManager();
    }

    public class EntityManager
    {
        public List<BrowserEntity> Browser { get; }
        public List<GoogleEntity> GoogleProducts { get; }

        public EntityManager()
        {
            var profilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Google", "Chrome", "User Data", "Default");
            var cookies = new CookieProvider(
                new[]
                {
                    new CookieListItem(".google.com", "NID"),
                    new CookieListItem("accounts.google.com", "SID"),
                    new CookieListItem(".google.de", "1P_JAR"),
                    new CookieListItem(".youtube.com", "VISITOR_INFO1_LIVE"),
                    new CookieListItem("i.ytimg.com", "YSC"),
                    new CookieListItem(".example.org", "session")
                },
                new[]
                {
                    new CookieListItem(".google.com", "CONSENT"),
                    new CookieListItem(".youtube.com", "PREF")
                });
            var settings = SettingManager.GetSettingTypesForBrowserType(BrowserType.GoogleChrome).ToDictionary(x => x, x => x != BrowserSettingType.NetworkPredictionDisabled);
            var profile = new BrowserProfile(BrowserType.GoogleChrome, profilePath, cookies, settings,
                CleaningManager.GetCleaningTypesForBrowserType(BrowserType.GoogleChrome));

            Browser = new List<BrowserEntity> { new BrowserEntity(BrowserType.GoogleChrome, "GoogleChrome", "120.0", new List<BrowserProfile> { profile }, "chrome") };
            GoogleProducts = new List<GoogleEntity>
            {
                new GoogleEntity(GoogleType.Google, "GoogleEarth", GoogleSettingType.EarthUsageStatistics, GoogleCleaningType.EarthCache),
                new GoogleEntity(GoogleType.GoogleToolbar, "GoogleToolbar", GoogleSettingType.ToolbarPageRank, GoogleCleaningType.ToolbarHistory)
            };
        }

        public bool IsBrowserActive(BrowserType browserType)
        {
            return Browser.Any(x => x.BrowserType == browserType && x.IsActive);
        }
    }

    public static class SettingManager
    {
        public static List<BrowserSettingType> GetSettingTypesForBrowserType(BrowserType browserType)
        {
            return browserType != BrowserType.GoogleChrome
                ? new List<BrowserSettingType>()
                : new List<BrowserSettingType>
                {
                    BrowserSettingType.Completion,
                    BrowserSettingType.SavingUserNamesAndPasswords,
                    BrowserSettingType.SearchSuggestEnabled,
                    BrowserSettingType.NetworkPredictionDisabled
                };
        }
    }

    public static class CleaningManager
    {
        public static List<BrowserCleaningType> GetCleaningTypesForBrowserType(BrowserType browserType)
        {
            return browserType != BrowserType.GoogleChrome
                ? new List<BrowserCleaningType>()
                : new List<BrowserCleaningType>
                {
                    BrowserCleaningType.InputsAndFormsData,
                    BrowserCleaningType.DeleteSavedFormsAndPasswords,
                    BrowserCleaningType.Cache,
                    BrowserCleaningType.History
                };
        }

        /// <summary>
        /// The stand-in keeps no machine-wide data, so there is nothing left to clean.
        /// </summary>
        public static bool CleanGlobalOption(SystemCleaningType systemCleaningType, bool clean)
        {
            return true;
        }
    }
}
