/*
 * Drives the dashboard's bulk actions (cleaning all open suggestions and optimizing browser
 * settings) and its jumps to other screens. Both bulk actions show the main window's progress
 * overlay, run their work on a background task, log exceptions, and hide the overlay again on the
 * UI thread. The navigation commands take the MainWindow as their parameter and execute the menu
 * buttons' own commands, so pages change the same way a click changes them. Shared state comes
 * from the ElbeViaBaseViewModel passed in, which holds the other view models these commands read.
 */
using AbCommons.Commands;
using AbCommons.Extensions.System.Threading.Tasks;
using AbCommons.ViewModels;
using AntiBrowserSpyLibrary.Interfaces.Cookies;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Models;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyLibrary.Utils.Delegates;
using ElbeVia.View.Dialogs;
using ElbeVia.View.Windows;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AbDefault;

namespace ElbeVia.ViewModel.ViewModels
{
    public class DashboardViewModel : BaseViewModel
    {
	    private readonly ElbeViaBaseViewModel _elbeViaBaseViewModel;
	    
	    private bool _showOpenCleaningDetailGrid;
	    private bool _showGRadarCBIcon;
	    
		public event DefaultDelegate ShowGRadarScreen;
		
		public ICommand OptimizeAllCommand { get; set; }
		public ICommand CleanAllCommand { get; set; }
		public ICommand ShowOpenCleaningDetailsCommand { get; set; }
		public ICommand HideOpenCleaningDetailsCommand { get; set; }
		public ICommand MoveToSecuritySuggestionsCommand { get; set; }
		public ICommand MoveToCleaningOptionsCommand { get; set; }
		public ICommand MoveToGRadarCommand { get; set; }
	    public ICommand ShowGRadarFeatureScreenCommand { get; set; }

		public bool ShowOpenCleaningDetailGrid
	    {
		    get => _showOpenCleaningDetailGrid;
		    set => SetProperty(ref _showOpenCleaningDetailGrid, value);
	    }

	    public bool ShowGRadarCBIcon
	    {
		    get => _showGRadarCBIcon;
		    set => SetProperty(ref _showGRadarCBIcon, value);
	    }

		public DashboardViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel)
	    {
		    // In the designer the constructor returns early, leaving the base view model and every
		    // command null.
		    if (HelpProvider.IsDesign) return;

			_elbeViaBaseViewModel = elbeViaBaseViewModel;

		    InitCommands();
	    }

		#region CommandMethods

	    private void InitCommands()
	    {
		    // CleanAll and OptimizeAll are enabled only while ProgressViewModel counts more than
		    // zero open cleanings or settings. ShowOpenCleaningDetails needs a positive int
		    // parameter.
		    CleanAllCommand = new RelayCommand(CleanAll, CanCleanAll);
		    OptimizeAllCommand = new RelayCommand(OptimizeAll, CanOptimizeAll);
		    ShowOpenCleaningDetailsCommand = new RelayCommand(ShowOpenCleaningDetails, CanShowOpenCleaningDetails);
		    HideOpenCleaningDetailsCommand = new RelayCommand(HideOpenCleaningDetails);
		    MoveToSecuritySuggestionsCommand = new RelayCommand(MoveToSecuritySuggestions);
		    MoveToCleaningOptionsCommand = new RelayCommand(MoveToCleaningOptions);
		    MoveToGRadarCommand = new RelayCommand(MoveToGRadar);
		    ShowGRadarFeatureScreenCommand = new RelayCommand(ShowGRadarFeatureScreen);
	    }
	    
	    private bool CanCleanAll(object obj)
	    {
		    return _elbeViaBaseViewModel.ProgressViewModel.OpenCleaningCount > 0;
	    }

	    private void CleanAll(object obj)
	    {
		    _elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = true;

		    Task.Factory.StartNew(() =>
			    {
					// Special case for browser cleaning which can't be performed individually. So we check if the suggestion is > 0
					var googleCookieSuggestion = _elbeViaBaseViewModel.CleaningSuggestionViewModel.Cleanings.FirstOrDefault(x => x.BrowserCleaningType == BrowserCleaningType.GoogleCookies);
					var youtubeCookieSuggestion = _elbeViaBaseViewModel.CleaningSuggestionViewModel.Cleanings.FirstOrDefault(x => x.BrowserCleaningType == BrowserCleaningType.YouTubeCookies);

					// A cookie cleaning runs only if its suggestion exists and its preferred value
					// is Adopt; a missing suggestion leaves that cleaning off.
					bool cleanGoogleCookies = googleCookieSuggestion != null && googleCookieSuggestion.PreferredValue == CleaningResult.Adopt;
					bool cleanYouTubeCookies = youtubeCookieSuggestion != null && youtubeCookieSuggestion.PreferredValue == CleaningResult.Adopt;

					if (cleanGoogleCookies || cleanYouTubeCookies)
					{
						// Only browsers that are not running are selected, since cookies are only
						// cleaned in closed browsers.
						var inactiveEntities = App.LibraryManager.EntityManager.Browser.Where(x => !x.IsActive);
						
						foreach (var browserEntity in inactiveEntities)
						{
							foreach (BrowserProfile browserProfile in browserEntity.Profiles)
							{
								if (cleanGoogleCookies)
								{
									browserProfile.CleanGoogleCookies();
								}

								if (cleanYouTubeCookies)
								{
									browserProfile.CleanYouTubeCookies();
								}
							}
						}

						// The YouTube search history option is cleaned once, globally, after the
						// per-profile loop has finished.
						if (cleanYouTubeCookies)
						{
							CleaningManager.CleanGlobalOption(SystemCleaningType.YoutubeSearchHistory, true);
						}
					}

					// Chrome and the Google entities are cleaned only when not active, the same
					// rule the cookie cleaning above follows.
					if (!_elbeViaBaseViewModel.GoogleChromeViewModel.GoogleChromeEntityViewModel.IsActive)
					{
						_elbeViaBaseViewModel.GoogleChromeViewModel.GoogleChromeEntityViewModel.PerformCleaning();
					}

					foreach (var googleEntity in _elbeViaBaseViewModel.GoogleEntityViewModels.Where(x => !x.IsActive))
					{
						googleEntity.PerformCleaning();
					}
			    })
			    .LogExceptions(AbstractApplication.Log)
			    .ContinueWith((task) =>
			    {
				    // This continuation is scheduled on the UI thread's synchronization context,
				    // so the overlay flag is reset on the dispatcher after the background work
				    // ends.
				    _elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = false;
			    }, TaskScheduler.FromCurrentSynchronizationContext());
	    }

	    private bool CanOptimizeAll(object obj)
	    {
		    return  _elbeViaBaseViewModel.ProgressViewModel.OpenSettingsCount > 0;
	    }

		private void OptimizeAll(object obj)
	    {
		    var googleChromeBrowserViewModel = _elbeViaBaseViewModel.BrowserEntityViewModels.FirstOrDefault(x => x.BrowserType == BrowserType.GoogleChrome);

		    // This checks only whether Chrome is running. The result gates both the sync warning
		    // dialog and the Chrome settings optimization.
		    bool chromeInstalledAndNotActive = !App.LibraryManager.EntityManager.IsBrowserActive(BrowserType.GoogleChrome);
			bool prefSyncActive = googleChromeBrowserViewModel.Profiles != null && googleChromeBrowserViewModel.Profiles.Any(x => x.IsPreferencesSyncEnabled());
		    bool runDisablePreferencesSync = false;

			// The warning appears only when Chrome is closed, at least one Chrome profile has
			// preferences sync enabled, and the user has not switched the warning off in settings.
			if (chromeInstalledAndNotActive && prefSyncActive && App.Settings.ShowGoogleChromePreferencesSyncWarning)
		    {
			    var dialog = new GoogleChomePreferencesSyncWarningDialog()
			    {
					Owner = obj as Window,
				    DataContext = _elbeViaBaseViewModel
			    };

				dialog.ShowDialog();

				// A null result cancels the whole optimization before the overlay is shown. True
				// also turns sync off for each Chrome profile, and false optimizes with sync left
				// on.
				if (dialog.Result == null) return;

			    if (dialog.Result == true)
			    {
					runDisablePreferencesSync = true;
				}
			}
			
		    _elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = true;

			// Disabling sync runs first in its own task. The continuation waits on it, so
			// optimization begins only after every profile has been handled.
			Task.Factory.StartNew(() =>
			{
				if (runDisablePreferencesSync)
				{
					foreach (var profile in _elbeViaBaseViewModel.GoogleChromeViewModel.GoogleChromeEntityViewModel.Profiles)
					{
						profile.DisablePreferencesSync();
					}
				}
			}).ContinueWith(e =>
		    {
				// A failed sync step fails the optimization, so its error is logged below
				e.Wait();

			    if (chromeInstalledAndNotActive)
			    {
				    googleChromeBrowserViewModel.OptimizeBrowserSettings();
			    }

				// Google entity settings are optimized whether or not an entity is active, unlike
				// CleanAll, which skips active ones.
				foreach (var googleEntityViewModel in _elbeViaBaseViewModel.GoogleEntityViewModels)
				{
					googleEntityViewModel.OptimizeSettings();
				}
			}).LogExceptions(AbstractApplication.Log)
		    .ContinueWith((task) =>
		    {
			    _elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = false;
		    }, TaskScheduler.FromCurrentSynchronizationContext());
	    }
		
		private bool CanShowOpenCleaningDetails(object obj)
		{
			// The parameter is unboxed as an int, so the binding must supply an int; a positive
			// count enables the details.
			return (int)obj > 0;
		}

		private void ShowOpenCleaningDetails(object obj)
		{
			ShowOpenCleaningDetailGrid = true;
		}

		private void HideOpenCleaningDetails(object obj)
		{
			ShowOpenCleaningDetailGrid = false;
		}

		private void MoveToSecuritySuggestions(object obj)
		{
			// Navigation needs the MainWindow as its parameter; any other value makes the command
			// do nothing.
			if (!(obj is MainWindow window)) return;

			// Switches the main menu to the settings view first, then selects the security
			// preferences page by its view name.
			window.SettingsMenuButton.Command.Execute(_elbeViaBaseViewModel.MainWindowViewModel.SettingsView);
			window.Settings.Security_Preferences.Command.Execute(SettingsViewModel.SecurityPreferencesView);
		}
		
		private void MoveToCleaningOptions(object obj)
		{
			if (!(obj is MainWindow window)) return;

			window.SettingsMenuButton.Command.Execute(_elbeViaBaseViewModel.MainWindowViewModel.SettingsView);
			window.Settings.Cleaning_Options.Command.Execute(SettingsViewModel.CleaningOptionsView);
		}

		private void MoveToGRadar(object obj)
		{
			if (!(obj is MainWindow window)) return;

			window.GRadarMenuButton.Command.Execute(_elbeViaBaseViewModel.MainWindowViewModel.GRadarView);
		}
		
		/// <summary>
		/// Passes the command parameter on as the event sender; nothing happens when there is no
		/// subscriber.
		/// </summary>
		private void ShowGRadarFeatureScreen(object obj)
	    {
		    ShowGRadarScreen?.Invoke(obj);
	    }

		#endregion
	}
}
