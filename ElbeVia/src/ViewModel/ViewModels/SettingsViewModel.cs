/*
 * Backs the settings screen: it tracks the shown sub-page by name, exposes app settings as
 * bindable flags, and runs the reset, wizard and toggle commands. Each flag setter writes into
 * App.Settings and saves only when the value changed, but always raises PropertyChanged so
 * bindings refresh. The toggle commands flip a flag on a background task, then clear the button's
 * Processing state and notify the matching property on the UI thread. The constructor also
 * registers database and settings file paths as additional log files for the base class.
 */
using AbCommons.Commands;
using AbCommons.Extensions.System.Threading.Tasks;
using AbCommons.ViewModels;
using AbDefault;
using AbDefault.ViewModel.ViewModels.Settings;
using AbRegistration;
using ElbeVia.Commons.Controls;
using ElbeVia.Commons.Model.Settings;
using ElbeVia.View.Dialogs;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AntiBrowserSpyLibrary.Storage;

namespace ElbeVia.ViewModel.ViewModels
{
	public class SettingsViewModel : SettingsViewModelBase
	{
		private readonly ElbeViaBaseViewModel _elbeViaBaseViewModel;

		#region Properties

		/// <summary>
		/// Holds one of the view name constants below; DashboardViewModel also selects pages
		/// through these names.
		/// </summary>
		private string _selectedView;
		public string SelectedView
		{
			get => _selectedView;
			set => SetProperty(ref _selectedView, value);
		}

		public bool ShowGoogleChromePreferencesSyncWarning
		{
			get => App.Settings.ShowGoogleChromePreferencesSyncWarning;
			set
			{
				// Saving happens only on a real change, so a binding that sends back the same
				// value causes no save, while the notification is raised either way.
				if (value != App.Settings.ShowGoogleChromePreferencesSyncWarning)
				{
					App.Settings.ShowGoogleChromePreferencesSyncWarning = value;
					SaveSettings();
				}
				
				InvokePropertyChanged();
			}
		}
		
		public bool ShowBackupDialogWarning
		{
			get => App.Settings.ShowBackupDialogWarning;
			set
			{
				if (value != App.Settings.ShowBackupDialogWarning)
				{
					App.Settings.ShowBackupDialogWarning = value;
					SaveSettings();
				}
				
				InvokePropertyChanged();
			}
		}

		public bool ShowGRadarAutostartDialog
		{
			get => App.Settings.ShowAutostartDialog;
			set
			{
				if (value != App.Settings.ShowAutostartDialog)
				{
					App.Settings.ShowAutostartDialog = value;
					SaveSettings();
				}
				
				InvokePropertyChanged();
			}
		}

		public bool ShowWizardDialog
		{
			get => App.Settings.ShowWizardDialog;
			set
			{
				if (value != App.Settings.ShowWizardDialog)
				{
					App.Settings.ShowWizardDialog = value;
					SaveSettings();
				}
				
				InvokePropertyChanged();
			}
		}
		#endregion

		#region Commands

		public ICommand StartWizardCommand { get; set; }
		public ICommand ResetSuggestionsCommand { get; set; }
		public ICommand ToggleGoogleChromePreferencesSyncWarningCommand { get; set; }
		public ICommand ToggleBackupDialogWarningCommand { get; set; }
		public ICommand ShowViewCommand { get; set; }

		#endregion

		/// <summary>
		/// These are static so other view models can open a page without an instance; the default
		/// page is the general settings.
		/// </summary>
		public static readonly string GeneralSettingsView = "GeneralSettings";
		public static readonly string SecurityPreferencesView = "SecurityPreferences";
		public static readonly string CleaningOptionsView = "CleaningOptions";
		public string DefaultView => GeneralSettingsView;

		/// <summary>
		/// The registered user's email is fetched once, here, and handed to the base.
		/// </summary>
		public SettingsViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel) : 
			base(AbstractApplication.AppInformation, App.Settings, 
				AbstractApplication.Log, AbstractApplication.Language, AbRegistrationFacade.GetUserEmail())
		{
			_elbeViaBaseViewModel = elbeViaBaseViewModel;

			SetAdditionalLogfiles();
			InitCommands();

			// Starts on the general settings page; ShowView later replaces the page with its
			// command parameter.
			SelectedView = DefaultView;
		}

		private void SetAdditionalLogfiles()
		{
			// Adds three paths: the tracked database and the sync storage file in the local
			// app-data folder, and the JSON settings file.
			var appDataFolderPath = AbCommons.Helper.ApplicationPathHelper.GetApplicationLocalAppDataPath(AbstractApplication.AppInformation);
			
			var databaseFileName = ZetaLongPaths.ZlpPathHelper.Combine(appDataFolderPath, GRadarDatabase.DatabaseFileName);
			var syncDatabaseFileName = ZetaLongPaths.ZlpPathHelper.Combine(appDataFolderPath, StorageEndpoint.StorageFileName);

			var settingsPath =
				AbCommons.Helper.ApplicationPathHelper.GetApplicationJsonSettingsPath(
					AbstractApplication.AppInformation);
			AdditionalLogFiles.Add(databaseFileName);
			AdditionalLogFiles.Add(syncDatabaseFileName);
			AdditionalLogFiles.Add(settingsPath);
		}

		#region Command methods

		private void InitCommands()
		{
			ResetSuggestionsCommand = new RelayCommand(ResetSuggestions);
			ShowViewCommand = new RelayCommand(ShowView);
			StartWizardCommand = new RelayCommand(StartWizard);
			ToggleGoogleChromePreferencesSyncWarningCommand = new RelayCommand(ToggleGoogleChromePreferencesSyncWarning);
			ToggleBackupDialogWarningCommand = new RelayCommand(ToggleBackupDialogWarning);
		}

		private void ShowView(object obj)
		{
			// A parameter that is not a string becomes null, which clears the selected view.
			SelectedView = obj as string;
		}

		private void ResetSuggestions(object obj)
		{
			// Both suggestion lists are reset on a background task while the overlay covers the
			// window, and the overlay is cleared on the UI thread afterwards.
			_elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = true;

			Task.Factory.StartNew(() =>
				{
					_elbeViaBaseViewModel.SecuritySuggestionViewModel.ResetSecuritySuggestions();
					_elbeViaBaseViewModel.CleaningSuggestionViewModel.ResetCleaningSuggestions();
				})
				.LogExceptions(AbstractApplication.Log)
				.ContinueWith((task) =>
				{ 
					_elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = false;
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}


		private void StartWizard(object obj)
		{
			// The button that raised the command is needed to find its owning window; any other
			// parameter does nothing.
			var button = obj as Button;
			if (button == null) return;

			Window window = Window.GetWindow(button);

			// Reset to the introduction so the wizard always opens on its first page.
			_elbeViaBaseViewModel.WizardViewModel.SelectedView = WizardViewModel.IntroductionView;
			
			var dialog = new WizardDialog()
			{
				DataContext = _elbeViaBaseViewModel,
				Owner = window
			};

			// Opens modally and blocks until the wizard is closed.
			dialog.ShowDialog();
		}

		private void ToggleGoogleChromePreferencesSyncWarning(object obj)
		{
			// Processing is set on the UI thread before the background flip and cleared in the
			// continuation, so the button shows a busy state while the save runs.
			var button = obj as ToggleButtonUserControl;
			if (button == null) return;
			button.Processing = true;
			
			Task.Factory.StartNew(() =>
				{
					// Writes the setting directly rather than through the property, so the
					// notification is raised afterwards on the UI thread.
					App.Settings.ShowGoogleChromePreferencesSyncWarning = !App.Settings.ShowGoogleChromePreferencesSyncWarning;
					SaveSettings();
				})
				.LogExceptions(AbstractApplication.Log).ContinueWith(task =>
				{
					button.Processing = false;
					InvokePropertyChanged(nameof(ShowGoogleChromePreferencesSyncWarning));
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void ToggleBackupDialogWarning(object obj)
		{
			// Same flow as the sync warning toggle, applied to the backup dialog warning flag.
			var button = obj as ToggleButtonUserControl;
			if (button == null) return;
			button.Processing = true;
			
			Task.Factory.StartNew(() =>
				{
					App.Settings.ShowBackupDialogWarning = !App.Settings.ShowBackupDialogWarning;
					SaveSettings();
				})
				.LogExceptions(AbstractApplication.Log).ContinueWith(task =>
				{ 
					button.Processing = false;
					InvokePropertyChanged(nameof(ShowBackupDialogWarning));
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}


		#endregion
	}
}
