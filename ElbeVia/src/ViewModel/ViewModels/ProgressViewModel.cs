/*
 * Keeps the dashboard counters, the lists of open items and a progress percentage, all derived
 * from the browser and Google entity view models held by the shared base view model. The
 * constructor first finds the Google and YouTube cookie cleanings, sets the percentage
 * multiplicator and runs one full refresh, then subscribes to change events. Every subscribed
 * event handler only calls RefreshCountSettings, which recomputes all counts from scratch. It
 * fills the total option count and the two open counts before the derived counts and the progress,
 * because each later value reads the earlier ones.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using AbCommons.ViewModels;
using AbDefault;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Manager.Static;
using AntiBrowserSpyLibrary.Models;
using AntiBrowserSpyLibrary.Utils;
using HelpProvider = AntiBrowserSpyLibrary.Utils.HelpProvider;
using ElbeVia.Model;

namespace ElbeVia.ViewModel.ViewModels
{
    /// <summary>
    /// The -1 starting values of the counters and the progress never reach bindings as real
    /// results, because the constructor runs RefreshCountSettings and overwrites them before it
    /// returns.
    /// </summary>
    public class ProgressViewModel : BaseViewModel
    {
        /// <summary>
        ///     Reference to ElbeViaViewModel
        /// </summary>
        private readonly ElbeViaBaseViewModel _elbeViaBaseViewModel;

        /// <summary>
        ///     The overall progress
        /// </summary>
        private double _overallProgress = -1;

        #region Progress calculation

        /// <summary>
        ///     Multiplicator of all settings
        /// </summary>
        private int _overallSettingsMultiplicator;

        /// <summary>
        ///     Multiplicator of google chrome settings
        /// </summary>
        private const int GRadarMultiplicator = 0;

        #endregion Progress calculation

        /// <summary>
        /// Holds OptimizedOptionsCount divided by AllAvailableOptions, times the multiplicator, or
        /// 100 when there are no options; see CalculateProgress.
        /// </summary>
        public double OverallProgress
        {
            get => _overallProgress;
            set => SetProperty(ref _overallProgress, value);
        }

        /// <summary>
        ///     All options that could be changed
        /// </summary>
        private int _allAvailableOptions = -1;

        /// <summary>
        ///     All options that could be changed
        /// </summary>
        public int AllAvailableOptions
        {
            get => _allAvailableOptions;
            set => SetProperty(ref _allAvailableOptions, value);
        }

        /// <summary>
        ///     Number of settings that need attention
        /// </summary>
        private int _openSettingCount = -1;

        /// <summary>
        ///     Number of settings that need attention
        /// </summary>
        public int OpenSettingsCount
        {
            get => _openSettingCount;
            set => SetProperty(ref _openSettingCount, value);
        }

        /// <summary>
        ///     All settings that need attention
        /// </summary>
        public ObservableCollection<DashboardEntity> OpenSettingsList { get; set; } = new ObservableCollection<DashboardEntity>();

        /// <summary>
        ///     Number of cleanings that need attention
        /// </summary>
        private int _openCleaningCount = -1;

        /// <summary>
        ///     Number of cleanings that need attention
        /// </summary>
        public int OpenCleaningCount
        {
            get => _openCleaningCount;
            set => SetProperty(ref _openCleaningCount, value);
        }

        /// <summary>
        ///     All cleanings that need attention
        /// </summary>
        public ObservableCollection<DashboardEntity> OpenCleaningsList { get; set; } = new ObservableCollection<DashboardEntity>();

        /// <summary>
        ///     Number of settings and cleanings that are optimized
        /// </summary>
        private int _optimizedOptionsCount = -1;

        /// <summary>
        ///     Number of settings and cleanings that are optimized
        /// </summary>
        public int OptimizedOptionsCount
        {
            get => _optimizedOptionsCount;
            set => SetProperty(ref _optimizedOptionsCount, value);
        }

        /// <summary>
        ///     Number of settings and cleanings that aren't optimized
        /// </summary>
        private int _notOptimizedOptionsCount = -1;

        /// <summary>
        ///     Number of settings and cleanings that aren't optimized
        /// </summary>
        public int NotOptimizedOptionsCount
        {
            get => _notOptimizedOptionsCount;
            set => SetProperty(ref _notOptimizedOptionsCount, value);
        }

        /// <summary>
        /// Null when the cleaning suggestion list has no GoogleCookies entry, since it comes from
        /// FirstOrDefault; both counting methods check for null before reading it.
        /// </summary>
        private BaseCleaningViewModel _googleCookiesBase;
        public BaseCleaningViewModel GoogleCookiesBase
        {
            get => _googleCookiesBase;
            set => SetProperty(ref _googleCookiesBase, value);
        }

        /// <summary>
        /// Same lookup as GoogleCookiesBase but for YouTubeCookies; it may also be null, and the
        /// counting methods check for that.
        /// </summary>
        private BaseCleaningViewModel _youTubeCookiesBase;
        public BaseCleaningViewModel YouTubeCookiesBase
        {
            get => _youTubeCookiesBase;
            set => SetProperty(ref _youTubeCookiesBase, value);
        }

        /// <summary>
        /// The cookie cleanings must be looked up before the first refresh, because both counting
        /// methods read them. The multiplicator must be set before the refresh too:
        /// CalculateProgress multiplies by it, and left at its default of 0 the first progress
        /// value would be 0 instead of a percentage.
        /// </summary>
        public ProgressViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel)
        {
            _elbeViaBaseViewModel = elbeViaBaseViewModel;
            GoogleCookiesBase = _elbeViaBaseViewModel.CleaningSuggestionViewModel.Cleanings.FirstOrDefault(x => x.BrowserCleaningType == BrowserCleaningType.GoogleCookies);
            YouTubeCookiesBase = _elbeViaBaseViewModel.CleaningSuggestionViewModel.Cleanings.FirstOrDefault(x => x.BrowserCleaningType == BrowserCleaningType.YouTubeCookies);
            CalculateSettingsMultiplicator();

            RefreshCountSettings();
            InitListener();
        }

        /// <summary>
        ///     Calculates settings multiplcator
        /// </summary>
        private void CalculateSettingsMultiplicator()
        {
            // Turns the optimized fraction into a percentage, for example 15 of 20 options gives
            // 0.75 * 100 = 75.
            _overallSettingsMultiplicator = 100;
        }

        /// <summary>
        ///     Initializes the listener
        /// </summary>
        private void InitListener()
        {
            // Subscriptions are made once, here, so only entities whose IsInstalled is true at
            // construction time ever trigger a refresh. Browser entities report five kinds of
            // change, while Google entities report three and have no profile or cookie events.
            foreach (BrowserEntityViewModel browserEntity in _elbeViaBaseViewModel.BrowserEntityViewModels.Where(x => x.IsInstalled))
            {
                browserEntity.ActiveStatusChanged += EntityViewModel_ActiveStatusChanged;
                browserEntity.ProfilesChanged += EntityViewModel_ProfilesChanged;
                browserEntity.OpenCleaningCountChanged += EntityViewModel_OpenCleaningCountChanged;
                browserEntity.WrongSettingsCountChanged += EntityViewModel_WrongSettingsCountChanged;
                browserEntity.CookiesChanged += EntityViewModel_CookiesChanged;
            }

            foreach (GoogleEntityViewModel googleEntityViewModel in _elbeViaBaseViewModel.GoogleEntityViewModels.Where(x => x.IsInstalled))
            {
                googleEntityViewModel.ActiveStatusChanged += EntityViewModel_ActiveStatusChanged;
                googleEntityViewModel.OpenCleaningCountChanged += EntityViewModel_OpenCleaningCountChanged;
                googleEntityViewModel.WrongSettingsCountChanged += EntityViewModel_WrongSettingsCountChanged;
            }

            // Any property change on either cookie cleaning causes a full recount. A change of
            // PreferredValue moves that cookie option in or out of both the total and the open
            // cleanings.
            GoogleCookiesBase.PropertyChanged += CookiesBase_PropertyChanged;
            YouTubeCookiesBase.PropertyChanged += CookiesBase_PropertyChanged;
        }

        private void CookiesBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshCountSettings();
        }

        /// <summary>
        ///     Fires if WrongSettingsCount was changed
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="oldValue">The old WrongSettingsCount</param>
        /// <param name="newValue">The new WrongSettingsCount</param>
        private void EntityViewModel_WrongSettingsCountChanged(object sender, int oldValue, int newValue)
        {
            RefreshCountSettings();
        }

        /// <summary>
        ///     Fires if OpenCleaningCount was changed
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="oldValue">The old oldValue value</param>
        /// <param name="newValue">The new newValue value</param>
        private void EntityViewModel_OpenCleaningCountChanged(object sender, int oldValue, int newValue)
        {
            RefreshCountSettings();
        }

        /// <summary>
        ///     Fires if cookies changed
        /// </summary>
        /// <param name="sender">The sender</param>
        private void EntityViewModel_CookiesChanged(object sender)
        {
            RefreshCountSettings();
        }

        /// <summary>
        ///     Fires if profiles changed
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="addedProfiles">List with added profiles</param>
        /// <param name="removedProfiles">List with removed profiles</param>
        private void EntityViewModel_ProfilesChanged(object sender, System.Collections.Generic.List<BrowserProfile> addedProfiles, System.Collections.Generic.List<BrowserProfile> removedProfiles)
        {
            RefreshCountSettings();
        }

        /// <summary>
        ///     Fires if an browser instance changed the state active
        /// </summary>
        /// <param name="sender">The sender</param>
        private void EntityViewModel_ActiveStatusChanged(object sender)
        {
            RefreshCountSettings();
        }

        /// <summary>
        /// Recomputes every counter in dependency order. For example, with 20 options, 3 open
        /// settings and 2 open cleanings, OptimizedOptionsCount is 20 - (3 + 2) = 15,
        /// NotOptimizedOptionsCount is 20 - 15 = 5, and the progress becomes 75.
        /// NotOptimizedOptionsCount therefore always equals the sum of the two open counts.
        /// </summary>
        private void RefreshCountSettings()
        {
            AllAvailableOptions = GetAllAvailableOptions();
            OpenSettingsCount = GetOpenSettingsCount();
            OpenCleaningCount = GetOpenCleaningCount();

            OptimizedOptionsCount = AllAvailableOptions - (OpenSettingsCount + OpenCleaningCount);
            NotOptimizedOptionsCount = AllAvailableOptions - OptimizedOptionsCount;

            CalculateProgress();
        }

        /// <summary>
        /// Sums the options that can be optimized: a platform option, the two cookie cleanings
        /// while they are preferred as Adopt, every setting and cleaning type for an installed
        /// Chrome entity whose IsActive is false, and the setting and cleaning counts of each
        /// installed Google entity whose IsActive is false.
        /// </summary>
        private int GetAllAvailableOptions()
        {
            int allAvailableOptions = 0;

            // Adds one option below Windows 8. Neither open-count method counts anything for it,
            // so whenever it is present it always ends up in OptimizedOptionsCount.
            allAvailableOptions += HelpProvider.IsWindows8OrHigher() ? 0 : 1;

            // Each cookie cleaning counts as an option only while its preferred state is Adopt,
            // which matches the open-cleaning checks below.
            if (GoogleCookiesBase != null && GoogleCookiesBase.PreferredValue == CleaningResult.Adopt)
                allAvailableOptions += 1;
            if (YouTubeCookiesBase != null && YouTubeCookiesBase.PreferredValue == CleaningResult.Adopt)
                allAvailableOptions += 1;

            // All browser
            BrowserEntityViewModel browserEntityViewModel = _elbeViaBaseViewModel.BrowserEntityViewModels.FirstOrDefault(x => x.BrowserType == BrowserType.GoogleChrome && x.IsInstalled && !x.IsActive);
            // Chrome's options come from the static type lists of SettingManager and
            // CleaningManager, not from the entity's own view models, so the total does not depend
            // on whether those view models are loaded.
            if (browserEntityViewModel != null)
            {
                allAvailableOptions += SettingManager.GetSettingTypesForBrowserType(browserEntityViewModel.BrowserType).Count;
                allAvailableOptions += CleaningManager.GetCleaningTypesForBrowserType(browserEntityViewModel.BrowserType).Count;
            }

            foreach (GoogleEntityViewModel googleEntityViewModel in _elbeViaBaseViewModel.GoogleEntityViewModels.Where(x => x.IsInstalled && !x.IsActive))
            {
                allAvailableOptions += googleEntityViewModel.Settings.Count;
                allAvailableOptions += googleEntityViewModel.Cleanings.Count;
            }

            return allAvailableOptions;
        }

        /// <summary>
        ///     Gets the number of open settings
        /// </summary>
        /// <returns>The number of open settings</returns>
        private int GetOpenSettingsCount()
        {
            int openSettingsCount = 0;
            // The list is emptied before each refill so that repeated refreshes do not pile up
            // duplicate entries. Dispatcher.Invoke runs the clear synchronously on the
            // application's dispatcher thread, so it has finished before any AddEntity call.
            if (Dispatcher.CurrentDispatcher.Thread == Thread.CurrentThread)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    OpenSettingsList.Clear();
                });
            }
            else
            {
                OpenSettingsList.Clear();
            }


            try
            {
                BrowserEntityViewModel chromeEntityViewModel = _elbeViaBaseViewModel.BrowserEntityViewModels.FirstOrDefault(x => x.BrowserType == BrowserType.GoogleChrome && x.IsInstalled && !x.IsActive);

                // The null-conditional access covers both the case with no matching Chrome entity
                // and an entity whose setting view models are not loaded. In either case nothing
                // is counted for Chrome.
                if (chromeEntityViewModel?.MergedBrowserSettingViewModels != null)
                {
                    openSettingsCount += chromeEntityViewModel.WrongSettingsCount;

                    foreach (MergedBrowserSettingViewModel setting in chromeEntityViewModel.MergedBrowserSettingViewModels.Where(x => !x.IsSetToPreferredValue))
                    {
                        // Name holds the language-prefixed Title key, not translated text.
                        AddEntity(new DashboardEntity { BrowserType = setting.BrowserType, BrowserSettingType = setting.SettingType, Name = setting.Title }, OpenSettingsList);
                    }
                }
            }
            catch (Exception ex)
            {
                AbstractApplication.Log?.Error("Error while getting open settings count for Google Chrome", ex);
            }

            try
            {
                foreach (GoogleEntityViewModel googleEntityViewModel in _elbeViaBaseViewModel.GoogleEntityViewModels.Where(x => x.IsInstalled && !x.IsActive))
                {
                    // Entities with no Settings collection add nothing to either the count or the
                    // list.
                    if (googleEntityViewModel?.Settings != null)
                    {
                        openSettingsCount += googleEntityViewModel.WrongSettingsCount;
                        foreach (GoogleSettingViewModel setting in googleEntityViewModel.Settings.Where(x => !x.IsSetToPreferredValue))
                        {
                            AddEntity(new DashboardEntity { GoogleType = setting.GoogleType, GoogleSettingType = setting.GoogleSettingType, Name = setting.Title }, OpenSettingsList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AbstractApplication.Log?.Error("Error while getting open settings count for Google applications", ex);
            }

            return openSettingsCount;
        }

        /// <summary>
        ///     Gets the number of open cleanings
        /// </summary>
        /// <returns>The number of open cleanings</returns>
        private int GetOpenCleaningCount()
        {
            int openCleaningCount = 0;
            if (Dispatcher.CurrentDispatcher.Thread == Thread.CurrentThread)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    OpenCleaningsList.Clear();
                });
            }
            else
            {
                OpenCleaningsList.Clear();
            }
            

            // Uses the same Chrome selection as the other two methods, so the open counts and the
            // total all refer to the same entity.
            BrowserEntityViewModel chromeEntityViewModel = _elbeViaBaseViewModel.BrowserEntityViewModels.FirstOrDefault(x => x.BrowserType == BrowserType.GoogleChrome && x.IsInstalled && !x.IsActive);

            if (chromeEntityViewModel?.MergedBrowserCleaningViewModels != null)
            {
                openCleaningCount += chromeEntityViewModel.OpenCleaningCount;

                // A cleaning is listed only if it is off its preference and still Avoid; the
                // count itself comes from OpenCleaningCount.
                foreach (MergedBrowserCleaningViewModel cleaning in chromeEntityViewModel.MergedBrowserCleaningViewModels.Where(x => !x.IsSetToPreferredValue && x.Value == CleaningResult.Avoid))
                {
                    AddEntity(new DashboardEntity { BrowserType = cleaning.BrowserType, BrowserCleaningType = cleaning.CleaningType, Name = cleaning.Title }, OpenCleaningsList);
                }
            }

            foreach (GoogleEntityViewModel googleEntityViewModel in _elbeViaBaseViewModel.GoogleEntityViewModels.Where(x => x.IsInstalled && !x.IsActive))
            {
                if (googleEntityViewModel?.Cleanings != null)
                {
                    openCleaningCount += googleEntityViewModel.OpenCleaningCount;
                    foreach (GoogleCleaningViewModel cleaning in googleEntityViewModel.Cleanings.Where(x => !x.IsSetToPreferredValue && x.Value == CleaningResult.Avoid))
                    {
                        AddEntity(new DashboardEntity { GoogleType = cleaning.GoogleType, GoogleCleaningType = cleaning.GoogleCleaningType, Name = cleaning.Title }, OpenCleaningsList);
                    }
                }
            }
            
            // The Google cookie cleaning counts as open at most once, only while it is preferred
            // as Adopt, and only if any browser entity reports Google cookies. Two browsers that
            // each have cookies still add just 1. This scan looks at all browser entities and does
            // not filter by IsInstalled.
            if (GoogleCookiesBase != null && GoogleCookiesBase.PreferredValue == CleaningResult.Adopt)
            {
                if (_elbeViaBaseViewModel.BrowserEntityViewModels.Any(x => x.GoogleCookieCount > 0))
                {
                    AddEntity(new DashboardEntity { BrowserCleaningType = BrowserCleaningType.GoogleCookies, Name = GoogleCookiesBase.Title }, OpenCleaningsList);
                    openCleaningCount += 1;
                }
            }

            // Same rule as for Google cookies, based on each browser entity's YouTubeCookieCount.
            if (YouTubeCookiesBase != null && YouTubeCookiesBase.PreferredValue == CleaningResult.Adopt)
            {
                if (_elbeViaBaseViewModel.BrowserEntityViewModels.Any(x => x.YouTubeCookieCount > 0))
                {
                    AddEntity(new DashboardEntity { BrowserCleaningType = BrowserCleaningType.YouTubeCookies, Name = YouTubeCookiesBase.Title }, OpenCleaningsList);
                    openCleaningCount += 1;
                }
            }
            return openCleaningCount;
        }
        /// <summary>
        /// Adds the entry on the application's dispatcher thread in the branch where the check
        /// holds, and adds it directly otherwise. Either way the add has finished before the method
        /// returns.
        /// </summary>
        private void AddEntity(DashboardEntity dashboardEntity, ObservableCollection<DashboardEntity> list)
        {
            if (Dispatcher.CurrentDispatcher.Thread == Thread.CurrentThread)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    list.Add(dashboardEntity);
                });
            }
            else
            {
                list.Add(dashboardEntity);
            }
        }

        /// <summary>
        ///     Calculates progress
        /// </summary>
        private void CalculateProgress()
        {
            // When there are no options at all, progress is reported as 100, meaning fully
            // optimized, and the division by zero is avoided.
            double overallProgress = 0;

            if (AllAvailableOptions > 0)
            {

                // The count is cast to double so the division is not truncated to an integer.
                overallProgress = (double) OptimizedOptionsCount/ AllAvailableOptions * _overallSettingsMultiplicator;
            }
            else
            {
                overallProgress = 100;
            }

            OverallProgress = overallProgress;
        }
    }

}
