/*
 * Wraps one browser entity from the library for WPF binding. It keeps per-profile view models,
 * merged setting and cleaning view models, and four combined cookie lists in step with that
 * entity. The constructor builds all of this only for an installed browser, in a fixed order:
 * profiles first, then the merged collections and cookie lists that read them, then the listeners.
 * Entity events and profile cookie events come in through those listeners, become PropertyChanged
 * notifications and are raised again with this object as sender. Commands clean Google or YouTube
 * cookies per profile on a background task and end the browser's process, while the public Clean*,
 * OptimizeBrowserSettings and PerformCleaning methods do their work synchronously for callers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.Extensions.System.Threading.Tasks;
using AbCommons.ViewModels;
using AbDefault;
using AbLog.Commons.Interfaces;
using AbProcessManager;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Models;
using AntiBrowserSpyLibrary.Models.Cleaning;
using AntiBrowserSpyLibrary.Models.Cookies;
using AntiBrowserSpyLibrary.Models.Setting;
using AntiBrowserSpyLibrary.Storage;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyLibrary.Utils.Delegates;
using ElbeVia.Commons.Controls;

namespace ElbeVia.ViewModel.ViewModels
{
    public class BrowserEntityViewModel : BaseViewModel
    {
        #region Private Members

        /// <summary>
        ///     Logger
        /// </summary>
        private readonly IAbLog _log;

        /// <summary>
        /// The wrapped entity, which most read-only properties delegate to; it stays null when the
        /// constructor returns early in design mode.
        /// </summary>
        private readonly BrowserEntity _browserEntity;
        /// <summary>
        /// One view model per browser profile; it stays null for a browser that is not installed,
        /// and the cookie count getters treat that as zero.
        /// </summary>
        private ObservableCollection<BrowserProfileViewModel> _profiles;
        private ObservableCollection<MergedBrowserSettingViewModel> _mergedBrowserSettingViewModels;
        private ObservableCollection<MergedBrowserCleaningViewModel> _mergedBrowserCleaningViewModels;
        /// <summary>
        /// Google cookies from all profiles combined; InitCookies creates these four collection
        /// instances once, and later updates pass them to ListHelper.UpdateList instead of
        /// reassigning them.
        /// </summary>
        private ObservableCollection<CookieListItem> _googleCookies;
        private ObservableCollection<CookieListItem> _protectedGoogleCookies;
        private ObservableCollection<CookieListItem> _youTubeCookies;
        private ObservableCollection<CookieListItem> _protectedYouTubeCookies;

        #endregion

        #region Events

        /// <summary>
        /// Raised again with this view model as sender, after Profiles has been adjusted if the
        /// browser is not active.
        /// </summary>
        public event ProfilesChangedDelegate ProfilesChanged;
        /// <summary>
        /// Passes on the entity's old and new values unchanged, after the count properties have
        /// been notified.
        /// </summary>
        public event IntChangedDelegate OpenCleaningCountChanged;
        public event IntChangedDelegate WrongSettingsCountChanged;
        public event DefaultDelegate CookiesChanged;
        public event DefaultDelegate ActiveStatusChanged;

        #endregion

        #region Properties

        #region Commands

        public ICommand CleanGoogleCookiesCommand { get; set; }

        public ICommand CleanYouTubeCookiesCommand { get; set; }

        public ICommand CloseBrowserCommand { get; set; }

        #endregion

        #region Getter/Setter

        public ObservableCollection<BrowserProfileViewModel> Profiles
        {
            get => _profiles;
            set => SetProperty(ref _profiles, value);
        }

        public ObservableCollection<MergedBrowserSettingViewModel> MergedBrowserSettingViewModels
        {
            get => _mergedBrowserSettingViewModels;
            set => SetProperty(ref _mergedBrowserSettingViewModels, value);
        }

        public ObservableCollection<MergedBrowserCleaningViewModel> MergedBrowserCleaningViewModels
        {
            get => _mergedBrowserCleaningViewModels;
            set => SetProperty(ref _mergedBrowserCleaningViewModels, value);
        }

        public ObservableCollection<CookieListItem> GoogleCookies
        {
            get => _googleCookies;
            set => SetProperty(ref _googleCookies, value);
        }

        public ObservableCollection<CookieListItem> ProtectedGoogleCookies
        {
            get => _protectedGoogleCookies;
            set => SetProperty(ref _protectedGoogleCookies, value);
        }

        public ObservableCollection<CookieListItem> YouTubeCookies
        {
            get => _youTubeCookies;
            set => SetProperty(ref _youTubeCookies, value);
        }

        public ObservableCollection<CookieListItem> ProtectedYouTubeCookies
        {
            get => _protectedYouTubeCookies;
            set => SetProperty(ref _protectedYouTubeCookies, value);
        }

        #endregion

        /// <summary>
        /// Returns the object itself, so that OnActiveStatusChanged can raise PropertyChanged for
        /// it and bindings to the whole view model are evaluated again.
        /// </summary>
        public BrowserEntityViewModel Instance => this;

        public BrowserType BrowserType => _browserEntity.BrowserType;

        public string Name => _browserEntity.Name;

        /// <summary>
        /// Looks up a translation under a key built from the entity name, so a Name of X gives the
        /// key "ElbeVia.Browser.X".
        /// </summary>
        public string TranslatedName => AbstractApplication.Language.GetTranslation($"ElbeVia.Browser.{Name}");

        public string Version => _browserEntity.Version;

        public bool IsActive => _browserEntity.IsActive;

        /// <summary>
        /// Read from storage on every get and not cached; nothing in this class raises
        /// PropertyChanged for it.
        /// </summary>
        public DateTime? LastBackup => StorageHelper.GetLastBackupDate(BrowserType);

        public bool IsInstalled => _browserEntity.IsInstalled;

        public int WrongSettingsCount => _browserEntity.WrongSettingsCount;

        public int OpenCleaningCount => _browserEntity.OpenCleaningCount;

        /// <summary>
        /// Derived value with no backing field, so 2 open cleanings and 3 wrong settings give 5;
        /// both count listeners raise PropertyChanged for it.
        /// </summary>
        public int OverallOpenCount => OpenCleaningCount + WrongSettingsCount;

        /// <summary>
        /// Computed again on every get by summing over the profiles; OnCookiesChanged raises the
        /// notifications for all three counts.
        /// </summary>
        public int CookieCount => GetCookieCount();

        public int GoogleCookieCount => GetGoogleCookieCount();

        public int YouTubeCookieCount => GetYouTubeCookieCount();

        #endregion

        #region Constructor

        public BrowserEntityViewModel(IAbLog log, BrowserEntity browserEntity)
        {
            // In the designer the object stays empty: no entity, no collections, no listeners and
            // no commands.
            if (HelpProvider.IsDesign)
                return;

            _log = log;
            _browserEntity = browserEntity;
            // A browser that is not installed gets only commands, with no profiles, collections or
            // listeners; CanCleanGoogleCookies and CanCleanYouTubeCookies then return false
            // through IsInstalled.
            if (_browserEntity.IsInstalled)
            {
                // Profiles must be set first because both Create methods, InitCookies and
                // InitListener read it.
                Profiles = CreateBrowserProfileViewModels(_browserEntity.Profiles);
                CreateMergedBrowserSettings();
                CreateMergedBrowserCleanings();
                InitCookies();
                InitListener();
            }
            InitCommands();
        }
        #endregion

        #region Collection Creation

        /// <summary>
        /// Wraps each library profile in its own view model and keeps the source order.
        /// </summary>
        private ObservableCollection<BrowserProfileViewModel> CreateBrowserProfileViewModels(List<BrowserProfile> profiles)
        {
            var newProfiles = new ObservableCollection<BrowserProfileViewModel>();
            foreach (var profile in profiles)
            {
                newProfiles.Add(new BrowserProfileViewModel(profile));
            }

            return newProfiles;
        }

        public void CreateMergedBrowserSettings()
        {
            // With no profiles the collection is left as it was, which is null at construction;
            // OptimizeBrowserSettings checks for that before it acts.
            if (Profiles != null && Profiles.Count > 0)
            {
                var mergedBrowserSettingViewModels = new List<MergedBrowserSettingViewModel>();
                foreach (var mergedBrowserSetting in _browserEntity.MergedBrowserSettings)
                {
                    mergedBrowserSettingViewModels.Add(new MergedBrowserSettingViewModel(mergedBrowserSetting));
                }

                // Assigning a new collection through the setter raises PropertyChanged, so
                // bindings pick up the rebuilt list.
                MergedBrowserSettingViewModels = new ObservableCollection<MergedBrowserSettingViewModel>(mergedBrowserSettingViewModels);
            }
        }

        public void CreateMergedBrowserCleanings()
        {
            if (Profiles != null && Profiles.Count > 0)
            {
                var mergedBrowserCleaningViewModels = new List<MergedBrowserCleaningViewModel>();
                foreach (var mergedBrowserCleaning in _browserEntity.MergedBrowserCleanings)
                {
                    mergedBrowserCleaningViewModels.Add(new MergedBrowserCleaningViewModel(mergedBrowserCleaning));
                }

                MergedBrowserCleaningViewModels = new ObservableCollection<MergedBrowserCleaningViewModel>(mergedBrowserCleaningViewModels);
            }
        }

        /// <summary>
        /// The four collections must exist before UpdateCookieCollections runs, because it passes
        /// them as targets to ListHelper.UpdateList.
        /// </summary>
        private void InitCookies()
        {
            GoogleCookies = new ObservableCollection<CookieListItem>();
            ProtectedGoogleCookies = new ObservableCollection<CookieListItem>();
            YouTubeCookies = new ObservableCollection<CookieListItem>();
            ProtectedYouTubeCookies = new ObservableCollection<CookieListItem>();

            // Each profile's cookie provider is refreshed first, so the combined lists start from
            // current data.
            foreach (var profile in Profiles)
            {
                profile.CookieProvider.RefreshCookies();
            }
            UpdateCookieCollections();
        }

        #endregion

        #region Private Methods

        private void InitListener()
        {
            // The entity's events are subscribed only for installed browsers, and nothing in this
            // class unsubscribes them.
            _browserEntity.ProfilesChanged += OnProfilesChanged;
            _browserEntity.ActiveStatusChanged += OnActiveStatusChanged;
            // Notifies the derived OverallOpenCount along with the changed count, then passes on
            // the original old and new values.
            _browserEntity.OpenCleaningCountChanged += (sender, oldValue, newValue) =>
            {
                InvokePropertyChanged(nameof(OpenCleaningCount));
                InvokePropertyChanged(nameof(OverallOpenCount)); 
                OpenCleaningCountChanged?.Invoke(this, oldValue, newValue);
            };
            _browserEntity.WrongSettingsCountChanged += (sender, oldValue, newValue) =>
            {
                InvokePropertyChanged(nameof(WrongSettingsCount));
                InvokePropertyChanged(nameof(OverallOpenCount));
                WrongSettingsCountChanged?.Invoke(this, oldValue, newValue);
            };
            // Only the profiles present now are subscribed here; profiles added later are
            // subscribed in OnProfilesChanged.
            foreach (var profile in Profiles)
            {
                profile.CookiesChanged += OnCookiesChanged;
            }
        }

        private void InitCommands()
        {
            // CloseBrowser has no CanExecute, so it is always enabled; the two cleaning commands
            // depend on the install state, the active state and the cookie counts.
            CloseBrowserCommand = new RelayCommand(CloseBrowser);
            CleanGoogleCookiesCommand = new RelayCommand(CleanGoogleCookies, CanCleanGoogleCookies);
            CleanYouTubeCookiesCommand = new RelayCommand(CleanYouTubeCookies, CanCleanYouTubeCookies);
        }

        private void OnProfilesChanged(object sender, List<BrowserProfile> addedProfiles,
            List<BrowserProfile> removedProfiles)
        {
            // Profiles is only adjusted while the browser is not active; the event is passed on in
            // either case.
            if (!IsActive)
            {
                foreach (var profile in addedProfiles)
                {
                    var profileViewModel = new BrowserProfileViewModel(profile);
                    profileViewModel.CookiesChanged += OnCookiesChanged;
                    Profiles.Add(profileViewModel);
                }

                foreach (var profile in removedProfiles)
                {
                    // Removed profiles are matched by FullPath because the entity sends its own
                    // profile objects, not the view models; a path with no match is ignored.
                    var profileViewModel = Profiles.FirstOrDefault(x => x.FullPath.Equals(profile.FullPath));
                    if (profileViewModel != null)
                    {
                        // Detaching before removal stops a removed profile from starting more
                        // cookie updates.
                        profileViewModel.CookiesChanged -= OnCookiesChanged;
                        Profiles.Remove(profileViewModel);   
                    }
                }
                // Rebuilds the combined lists so that cookies of added or removed profiles appear
                // or disappear.
                UpdateCookieCollections();
            }
            ProfilesChanged?.Invoke(this, addedProfiles, removedProfiles);
        }

        private void OnCookiesChanged(object sender)
        {
            UpdateCookieCollections();
            InvokePropertyChanged(nameof(CookieCount));
            InvokePropertyChanged(nameof(GoogleCookieCount));
            InvokePropertyChanged(nameof(YouTubeCookieCount));
            // Makes WPF run CanExecute again, so the cleaning buttons enable or disable as the
            // Google and YouTube counts move to or from zero.
            CommandManager.InvalidateRequerySuggested();
            CookiesChanged?.Invoke(this);
        }

        private void OnActiveStatusChanged(object sender)
        {
            InvokePropertyChanged(nameof(IsActive));
            InvokePropertyChanged(nameof(WrongSettingsCount));
            InvokePropertyChanged(nameof(OpenCleaningCount));
            InvokePropertyChanged(nameof(OverallOpenCount));
            InvokePropertyChanged(nameof(Instance));
            ActiveStatusChanged?.Invoke(this);
        }

        #endregion

        #region Methods

        #region Google Cookie Cleaning

        private bool CanCleanGoogleCookies(object obj)
        {
            // Enabled only while the browser is installed and not active, and while at least one
            // Google cookie exists across all profiles.
            return IsInstalled && !IsActive && GoogleCookieCount > 0;
        }

        private void CleanGoogleCookies(object obj)
        {
            // The command parameter must be the CleaningButton whose Processing flag is switched
            // on and off; any other parameter is logged and ignored.
            if (!(obj is CleaningButton cleaningButton))
            {
                _log?.Debug($"Missing CommandParameter for CleaningButton ({BrowserType.ToString()})");
                return;
            }
            cleaningButton.Processing = true;
            // Profiles are cleaned one after another on a background task; the task's result is
            // true if any profile reported failure.
            Task.Factory.StartNew(() =>
                {
                    var cookieOutcomes = new List<bool>();
                    foreach (var profile in Profiles)
                    {
                        cookieOutcomes.Add(profile.CleanGoogleCookies());
                    }
                    return cookieOutcomes.Any(x => !x);
                })
                .LogExceptions(_log)
                .ContinueWith(
                    task =>
                    {
                        // Runs on the context captured when the command ran, so Processing is
                        // reset and CanExecute is queried again on the UI thread.
                        cleaningButton.Processing = false;
                        CommandManager.InvalidateRequerySuggested();
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion

        #region YouTube Cookie Cleaning

        private bool CanCleanYouTubeCookies(object obj)
        {
            // Same rule as CanCleanGoogleCookies, using the YouTube cookie count.
            return IsInstalled && !IsActive && YouTubeCookieCount > 0;
        }

        private void CleanYouTubeCookies(object obj)
        {
            // The same parameter rule as in CleanGoogleCookies(object).
            if (!(obj is CleaningButton cleaningButton))
            {
                _log?.Debug($"Missing CommandParameter for CleaningButton ({BrowserType.ToString()})");
                return;
            }
            cleaningButton.Processing = true;
            // Follows the Google cleaning task, calling each profile's CleanYouTubeCookies
            // instead.
            Task.Factory.StartNew(() =>
                {
                    var cookieOutcomes = new List<bool>();
                    foreach (var profile in Profiles)
                    {
                        cookieOutcomes.Add(profile.CleanYouTubeCookies());
                    }
                    return cookieOutcomes.Any(x => !x);
                })
                .LogExceptions(_log)
                .ContinueWith(
                    task =>
                    {
                        cleaningButton.Processing = false;
                        CommandManager.InvalidateRequerySuggested();
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion

        #region Browser closing

        private void CloseBrowser(object obj)
        {
            // The process is ended on a background task so the UI thread does not wait; a
            // BrowserType value with no case here does nothing.
            Task.Factory.StartNew(() =>
            {
                switch (BrowserType)
                {
                    case BrowserType.GoogleChrome:
                        ProcessChecker.ExitProcess(KnownProcess.Chrome, _log);
                        break;
                    case BrowserType.Firefox:
                        ProcessChecker.ExitProcess(KnownProcess.Firefox, _log);
                        break;
                    case BrowserType.InternetExplorer:
                        ProcessChecker.ExitProcess(KnownProcess.IE, _log);
                        break;
                    case BrowserType.Edge:
                        ProcessChecker.ExitProcess(KnownProcess.Edge, _log);
                        break;
                    case BrowserType.Opera:
                        ProcessChecker.ExitProcess(KnownProcess.Opera, _log);
                        break;
                    case BrowserType.Maxthon:
                        ProcessChecker.ExitProcess(KnownProcess.Maxthon, _log);
                        break;
                    case BrowserType.SeaMonkey:
                        ProcessChecker.ExitProcess(KnownProcess.SeaMonkey, _log);
                        break;
                }
            });
        }

        #endregion

        #region Optimize / Clean PC

        public void OptimizeBrowserSettings()
        {
            // Acts only when the merged settings were built, which needs an installed browser with
            // profiles, and at least one setting is wrong.
            if (MergedBrowserSettingViewModels != null && WrongSettingsCount > 0)
            {
                _browserEntity.SetSettingsToPreferred();
            }
        }

        public void PerformCleaning()
        {
            // The same guard as OptimizeBrowserSettings, using the cleaning collection and
            // OpenCleaningCount.
            if (MergedBrowserCleaningViewModels != null && OpenCleaningCount > 0)
            {
                _browserEntity.PerformCleaning();
            }
        }

        #endregion

        #region Cookie Counting

        private int GetCookieCount()
        {
            if (Profiles == null)
            {
                return 0;
            }
            // Sums the profile counts, so profiles with 4 and 6 cookies give 10.
            return Profiles.Sum(x => x.CookieCount);
        }

        private int GetGoogleCookieCount()
        {
            if (Profiles == null)
            {
                return 0;
            }
            return Profiles.Sum(x => x.GoogleCookieCount);
        }

        private int GetYouTubeCookieCount()
        {
            if (Profiles == null)
            {
                return 0;
            }
            return Profiles.Sum(x => x.YouTubeCookieCount);
        }

        #endregion

        #region Cleaning

        /// <summary>
        /// Cleans every profile without stopping at a failure and returns true only if all of them
        /// succeeded; outcomes true and false give false, and no profiles gives true.
        /// </summary>
        public bool CleanCookies()
        {
            var cookieOutcomes = new List<bool>();
            foreach (var profile in Profiles)
            {
                cookieOutcomes.Add(profile.CleanCookies());
            }
            return cookieOutcomes.All(x => x);
        }

        /// <summary>
        /// The same aggregation as CleanCookies, applied to Google cookies; unlike the command, it
        /// runs synchronously on the caller's thread.
        /// </summary>
        public bool CleanGoogleCookies()
        {
            var cookieOutcomes = new List<bool>();
            foreach (var profile in Profiles)
            {
                cookieOutcomes.Add(profile.CleanGoogleCookies());
            }
            return cookieOutcomes.All(x => x);
        }

        /// <summary>
        /// The same aggregation as CleanCookies, applied to YouTube cookies.
        /// </summary>
        public bool CleanYouTubeCookies()
        {
            var cookieOutcomes = new List<bool>();
            foreach (var profile in Profiles)
            {
                cookieOutcomes.Add(profile.CleanYouTubeCookies());
            }
            return cookieOutcomes.All(x => x);
        }

        #endregion

        #region Cookie Collection

        /// <summary>
        /// The Google lists are rebuilt before the YouTube lists; each one collects items from all
        /// profiles in profile order.
        /// </summary>
        private void UpdateCookieCollections()
        {
            UpdateGoogleCookieCollections();
            UpdateYouTubeCookieCollections();
        }

        private void UpdateGoogleCookieCollections()
        {
            // Items are collected on the calling thread, and only the changes to the bound
            // collections are passed to the application dispatcher.
            var cookies = new List<CookieListItem>();
            var protectedCookies = new List<CookieListItem>();
            foreach (var profile in Profiles)
            {
                cookies.AddRange(profile.GoogleCookies);
                protectedCookies.AddRange(profile.ProtectedGoogleCookies);
            }

            // Dispatcher.Invoke waits until the update has run, so the collections are current
            // when this method returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ListHelper.UpdateList(GoogleCookies, cookies);
                ListHelper.UpdateList(ProtectedGoogleCookies, protectedCookies);
            });
        }

        private void UpdateYouTubeCookieCollections()
        {
            // The same pattern as UpdateGoogleCookieCollections, for the YouTube cookie lists.
            var cookies = new List<CookieListItem>();
            var protectedCookies = new List<CookieListItem>();
            foreach (var profile in Profiles)
            {
                cookies.AddRange(profile.YouTubeCookies);
                protectedCookies.AddRange(profile.ProtectedYouTubeCookies);
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                ListHelper.UpdateList(YouTubeCookies, cookies);
                ListHelper.UpdateList(ProtectedYouTubeCookies, protectedCookies);
            });
        }

        #endregion

        public override string ToString()
        {
            // Combines the class name with the BrowserType value.
            return $"{nameof(BrowserEntityViewModel)} - Type: {BrowserType.ToString()}" ;
        }

        #endregion
    }
}
