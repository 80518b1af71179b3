/*
 * Builds the root view model that owns every page and dialog view model of the application. The
 * constructor first wraps each browser entity and each Google product entity from LibraryManager's
 * entity manager in its own view model. It then creates the child view models and passes most of
 * them this instance. Because the two entity collections are filled before any child is built, a
 * child that reads them in its own constructor finds them set; BackupViewModel is the only child
 * created without a reference to this object.
 */
using System.Collections.ObjectModel;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbLog.Commons;
using AbLog.Commons.Interfaces;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Models;
using BrowserEntity = AntiBrowserSpyLibrary.Models.BrowserEntity;
using GoogleEntity = AntiBrowserSpyLibrary.Models.GoogleEntity;

namespace ElbeVia.ViewModel.ViewModels
{
    public class ElbeViaBaseViewModel : BaseViewModel
    {
        #region Private Members

        /// <summary>
        ///     Logger
        /// </summary>
        private readonly IAbLog _log;

        #endregion

        #region Properties

        /// <summary>
        /// Set once by InitGoogleEntityViewModels; this auto-property raises no PropertyChanged.
        /// </summary>
        public ObservableCollection<GoogleEntityViewModel> GoogleEntityViewModels { get; set; }

        public ObservableCollection<BrowserEntityViewModel> BrowserEntityViewModels { get; set; }

        /// <summary>
        /// The private setter means it is assigned only in the constructor, last of all the
        /// children.
        /// </summary>
        public ProgressViewModel ProgressViewModel { get; private set; }

        public MainWindowViewModel MainWindowViewModel { get; private set; }

        public DashboardViewModel DashboardViewModel { get; private set; }

        public GRadarViewModel GRadarViewModel { get; private set; }

        public TrackingCookiesViewModel TrackingCookiesViewModel { get; set; }

        public YouTubeCookiesViewModel YouTubeCookiesViewModel { get; set; }

        public GoogleChromeViewModel GoogleChromeViewModel { get; set; }

        public GoogleEarthViewModel GoogleEarthViewModel { get; set; }

        public GoogleToolbarViewModel GoogleToolbarViewModel { get; set; }

        public GoogleAndMeViewModel GoogleAndMeViewModel { get; set; }

        public SecuritySuggestionViewModel SecuritySuggestionViewModel { get; set; }

        public CleaningSuggestionViewModel CleaningSuggestionViewModel { get; set; }

        public SettingsViewModel SettingsViewModel { get; set; }

        public GoogleChromeSyncWarningDialogViewModel GoogleChromeSyncWarningDialogViewModel { get; set; }

        public GRadarAutostartDialogViewModel GRadarAutostartDialogViewModel { get; set; }

        public BackupViewModel BackupViewModel { get; set; }

        public WizardViewModel WizardViewModel { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The log is stored before the Init methods run because each entity view model receives
        /// it.
        /// </summary>
        public ElbeViaBaseViewModel(IAbLog log)
        {
            _log = log;
            InitGoogleEntityViewModels();
            InitBrowserEntityViewModels();


            // The children are created in this order, after the entity collections, and each
            // receives this root object.
            SecuritySuggestionViewModel = new SecuritySuggestionViewModel(this);
            CleaningSuggestionViewModel = new CleaningSuggestionViewModel(this);

            MainWindowViewModel = new MainWindowViewModel(this);
            DashboardViewModel = new DashboardViewModel(this);
            GRadarViewModel = new GRadarViewModel(this);

            //tracking cookies
            TrackingCookiesViewModel = new TrackingCookiesViewModel(this);
            YouTubeCookiesViewModel = new YouTubeCookiesViewModel(this);

            //browser settings
            GoogleChromeViewModel = new GoogleChromeViewModel(this);

            //other google products
            GoogleEarthViewModel = new GoogleEarthViewModel(this);
            GoogleToolbarViewModel = new GoogleToolbarViewModel(this);
            GoogleAndMeViewModel = new GoogleAndMeViewModel(this);

            // Created without the root, unlike the other children.
            BackupViewModel = new BackupViewModel();

            SettingsViewModel = new SettingsViewModel(this);
            GoogleChromeSyncWarningDialogViewModel = new GoogleChromeSyncWarningDialogViewModel(this);
            GRadarAutostartDialogViewModel = new GRadarAutostartDialogViewModel(this);
            WizardViewModel = new WizardViewModel(this);
            ProgressViewModel = new ProgressViewModel(this);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates one view model per browser the library knows, in the library's order; browsers
        /// that are not installed are included, and BrowserEntityViewModel handles that case
        /// itself.
        /// </summary>
        private void InitBrowserEntityViewModels()
        {
            var browserEntityViewModels = new ObservableCollection<BrowserEntityViewModel>();
            // iterate over all browserEntities
            foreach (var browserEntity in LibraryManager.Instance.EntityManager.Browser)
            {
                browserEntityViewModels.Add(new BrowserEntityViewModel(_log, browserEntity));
            }
            // The collection is filled completely before it is assigned, so the property never
            // shows a list that is only partly built.
            BrowserEntityViewModels = browserEntityViewModels;
        }

        /// <summary>
        /// The same pattern for Google products, each wrapped with the shared log.
        /// </summary>
        private void InitGoogleEntityViewModels()
        {
            var googleEntityViewModels = new ObservableCollection<GoogleEntityViewModel>();
            // iterate over all googleEntities
            foreach (var googleEntity in LibraryManager.Instance.EntityManager.GoogleProducts)
            {
                googleEntityViewModels.Add(new GoogleEntityViewModel(_log, googleEntity));
            }
            GoogleEntityViewModels = googleEntityViewModels;
        }

        #endregion
    }
}
