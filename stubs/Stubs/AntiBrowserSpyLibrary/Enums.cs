// Plain stand-in for the maker's engine (AntiBrowserSpyLibrary): the enums that the program names,
// one name for each value.
namespace AntiBrowserSpyLibrary.Utils
{
    public enum BrowserType
    {
        None = 0,
        GoogleChrome,
        Firefox,
        InternetExplorer,
        Edge,
        Opera,
        Maxthon,
        SeaMonkey
    }

    /// <summary>
    /// The cookie, form-data and password cleanings sit in 1 to 5, the range that GRadar supports
    /// together with 9 and 10.
    /// </summary>
    public enum BrowserCleaningType
    {
        None = 0,
        GoogleCookies = 1,
        YouTubeCookies = 2,
        Cookies = 3,
        InputsAndFormsData = 4,
        DeleteSavedFormsAndPasswords = 5,
        Cache = 6,
        GpuCache = 7,
        AppData = 8,
        History = 9,
        DownloadHistory = 10,
        ExtensionCache = 11
    }

    public enum BrowserSettingType
    {
        None = 0,
        Completion,
        SavingUserNamesAndPasswords,
        SearchSuggestEnabled,
        BackgroundModeEnabled,
        ShortcutCreationDisabled,
        ShortcutOverwritingDisabled,
        ShortcutRemovalDisabled,
        ExtensionUpdateDisabled,
        BlockAdsEnabled,
        AdMonetizationOptInEnabled,
        DisableFlash,
        HardwareAccelerationEnabled,
        ActivateProtectiveDomStorage,
        HyperlinkAuditingDisabled,
        DisallowDoNotTrackDisabled,
        AllowVerboseTooltips,
        PrintToolbarEnabled,
        NetworkPredictionDisabled,
        DhcpWpadOptionDisabledEnabled,
        BrowserLogEnabled
    }

    public enum GoogleType
    {
        None = 0,
        Google,
        GoogleToolbar
    }

    public enum GoogleSettingType
    {
        None = 0,
        EarthUsageStatistics,
        ToolbarPageRank
    }

    public enum GoogleCleaningType
    {
        None = 0,
        EarthCache,
        ToolbarHistory
    }

    /// <summary>
    /// Adopt: cleaned, or to be cleaned; Avoid: not cleaned, or not to be cleaned.
    /// </summary>
    public enum CleaningResult
    {
        Adopt,
        Avoid
    }

    public enum SystemCleaningType
    {
        YoutubeSearchHistory
    }
}
