/*
 * Runs the first-use wizard. It reads the current password, autocomplete and cookie suggestions
 * and the radar state into bool fields, and lets the user change them through commands. On save it
 * writes them back by toggling only the values that differ. The setting and cleaning view models
 * are looked up in the security and cleaning suggestion view models, which must already be built.
 * Saving runs on a background task under a progress overlay, and a continuation on the UI context
 * hides the overlay and closes the window passed as the command parameter.
 */
using AbCommons.Commands;
using AbCommons.Extensions.System.Threading.Tasks;
using AbCommons.ViewModels;
using AbDefault;
using AntiBrowserSpyLibrary.Utils;
using ElbeVia.Commons.Controls;
using ElbeVia.View;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ElbeVia.ViewModel.ViewModels
{
	public class WizardViewModel : BaseViewModel
	{
		private readonly ElbeViaBaseViewModel _elbeViaBaseViewModel;
		/// <summary>
		/// These are cached from the suggestion lists in InitRadioButtons and toggled in
		/// SaveAndCloseWizard.
		/// </summary>
		private BaseSettingViewModel PasswordSetting;
		private BaseCleaningViewModel PasswordCleaning;
		private BaseSettingViewModel AutoCompleteSetting;
		private BaseCleaningViewModel AutoCompleteCleaning;
		private BaseCleaningViewModel TrackingCookies;
		private BaseCleaningViewModel YouTubeCookies;

		public static readonly string IntroductionView = "Introduction";

		public string DefaultMainView { get; } = IntroductionView;

		/// <summary>
		/// Inside the constructor this still holds true, because an object initializer that sets it
		/// runs only after the constructor returns. It also decides whether SaveAndCloseWizard
		/// touches the radar.
		/// </summary>
		public bool ShowGRadar { get; set; } = true;

		private string _selectedView;
		public string SelectedView {
			get => _selectedView;
			set { SetProperty(ref _selectedView, value); }
		}

		private bool _cleanPasswords;
		public bool CleanPasswords {
			get => _cleanPasswords;
			set { SetProperty(ref _cleanPasswords, value); }
		}

		private bool _cleanAutoComplete;
		public bool CleanAutoComplete {
			get => _cleanAutoComplete;
			set { SetProperty(ref _cleanAutoComplete, value); }
		}

		private bool _cleanTrackingCookies;
		public bool CleanTrackingCookies {
			get => _cleanTrackingCookies;
			set { SetProperty(ref _cleanTrackingCookies, value); }
		}

		private bool _cleanYouTubeCookies;
		public bool CleanYouTubeCookies {
			get => _cleanYouTubeCookies;
			set { SetProperty(ref _cleanYouTubeCookies, value); }
		}

		private bool _activateGRadar;
		public bool ActivateGRadar {
			get => _activateGRadar;
			set { SetProperty(ref _activateGRadar, value); }
		}

		private bool _gRadarAutostart;
		public bool GRadarAutostart {
			get => _gRadarAutostart;
			set { SetProperty(ref _gRadarAutostart, value); }
		}

		private bool _showProgressOverlay;
		public bool ShowProgressOverlay {
			get => _showProgressOverlay;
			set {
				// The animation follows the new value before the binding is notified.
				if (value)
				{
					ProgressOverlay.StartAnimation();
				}
				else
				{
					ProgressOverlay.StopAnimation();
				}

				SetProperty(ref _showProgressOverlay, value);
			}
		}

		public ICommand ShowViewCommand { get; set; }
		public ICommand ToggleCleanPasswordsCommand { get; set; }

		public ICommand ToggleCleanAutoCompleteCommand { get; set; }

		public ICommand ToggleCleanTrackingCookiesCommand { get; set; }

		public ICommand ToggleCleanYouTubeCookiesCommand { get; set; }

		public ICommand ToggleGRadarCommand { get; set; }

		public ICommand ToggleGRadarAutostartCommand { get; set; }
		public ICommand SaveAndCloseWizardCommand { get; set; }

		public WizardViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel)
		{
			// In the designer no lookups run, and the commands and cached view models stay null.
			if (HelpProvider.IsDesign)
			{
				return;
			}

			_elbeViaBaseViewModel = elbeViaBaseViewModel;
			InitCommands();
			InitRadioButtons();

			SelectedView = DefaultMainView;
		}

		private void InitCommands()
		{
			ShowViewCommand = new RelayCommand(ShowView);
			ToggleCleanPasswordsCommand = new RelayCommand(ToggleCleanPasswords);
			ToggleCleanAutoCompleteCommand = new RelayCommand(ToggleCleanAutoComplete);
			ToggleCleanTrackingCookiesCommand = new RelayCommand(ToggleCleanTrackingCookies);
			ToggleCleanYouTubeCookiesCommand = new RelayCommand(ToggleCleanYouTubeCookies);
			ToggleGRadarCommand = new RelayCommand(ToggleGRadar);
			ToggleGRadarAutostartCommand = new RelayCommand(ToggleGRadarAutostart);
			SaveAndCloseWizardCommand = new RelayCommand(SaveAndCloseWizard);
		}

		private void SaveAndCloseWizard(object obj)
		{
			ShowProgressOverlay = true;
				Task.Factory.StartNew(() =>
				{
					// A setting and its cleaning are kept opposite: cleaning passwords means not
					// saving them. For example, with CleanPasswords true and the setting true,
					// true == true, so the setting is toggled to false. The cleaning is then
					// toggled unless it is already Adopt.
					if (PasswordSetting.PreferredValue == CleanPasswords)
					{
						PasswordSetting.ToggleSuggestion();
					}

					if (PasswordCleaning.PreferredValue != (CleanPasswords ? CleaningResult.Adopt : CleaningResult.Avoid))
					{
						PasswordCleaning.ToggleSuggestion();
					}

					if (AutoCompleteSetting.PreferredValue == CleanAutoComplete)
					{
						AutoCompleteSetting.ToggleSuggestion();
					}

					if (AutoCompleteCleaning.PreferredValue != (CleanAutoComplete ? CleaningResult.Adopt : CleaningResult.Avoid))
					{
						AutoCompleteCleaning.ToggleSuggestion();
					}

					if (TrackingCookies.PreferredValue != (CleanTrackingCookies ? CleaningResult.Adopt : CleaningResult.Avoid))
					{
						TrackingCookies.ToggleSuggestion();
					}

					if (YouTubeCookies.PreferredValue != (CleanYouTubeCookies ? CleaningResult.Adopt : CleaningResult.Avoid))
					{
						YouTubeCookies.ToggleSuggestion();
					}

					// Radar values are written only when they differ, and Toggle receives the
					// wanted value rather than flipping the current one.
					if (ShowGRadar)
					{
						if (_elbeViaBaseViewModel.GRadarViewModel.GRadar.Value != ActivateGRadar)
						{
							_elbeViaBaseViewModel.GRadarViewModel.GRadar.Toggle(ActivateGRadar);
						}

						if (_elbeViaBaseViewModel.GRadarViewModel.GRadarAutoStart.Value != GRadarAutostart)
						{
							_elbeViaBaseViewModel.GRadarViewModel.GRadarAutoStart.Toggle(GRadarAutostart);
						}
					}    
				})
					.LogExceptions(AbstractApplication.Log)
					.ContinueWith(task =>
					{
						// Runs on the UI context captured when the command ran; the command
						// parameter must be the wizard window.
						ShowProgressOverlay = false;

						(obj as Window).Close();
					}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void ToggleGRadarAutostart(object obj)
		{
			// The stored value is the inverse of the button's IsChecked at the moment the command
			// runs.
			var button = obj as ToggleButtonUserControl;
			if (button == null)
				return;

			GRadarAutostart = !button.IsChecked;
		}

		private void ToggleGRadar(object obj)
		{
			var button = obj as ToggleButtonUserControl;
			if (button == null)
				return;

			ActivateGRadar = !button.IsChecked;
		}

		private void ToggleCleanYouTubeCookies(object obj)
		{
			// bool.Parse accepts only True or False, ignoring case and surrounding white space, so
			// the parameter must render as one of these; anything else throws.
			CleanYouTubeCookies = bool.Parse(obj.ToString());
		}

		private void ToggleCleanTrackingCookies(object obj)
		{
			CleanTrackingCookies = bool.Parse(obj.ToString());
		}

		private void ToggleCleanAutoComplete(object obj)
		{
			CleanAutoComplete = bool.Parse(obj.ToString());
		}

		private void ToggleCleanPasswords(object obj)
		{
			CleanPasswords = bool.Parse(obj.ToString());
		}

		private void InitRadioButtons()
		{
			PasswordSetting = _elbeViaBaseViewModel.SecuritySuggestionViewModel.Settings.FirstOrDefault(x =>
				x.BrowserSettingType == BrowserSettingType.SavingUserNamesAndPasswords);

			PasswordCleaning = _elbeViaBaseViewModel.CleaningSuggestionViewModel.Cleanings.FirstOrDefault(x =>
				x.BrowserCleaningType == BrowserCleaningType.DeleteSavedFormsAndPasswords);

			// Backing fields are assigned, so no change notification is raised; this runs inside
			// the constructor, before any binding can read the object. Passwords count as cleaned
			// only when saving them is off and the cleaning is Adopt. For example, setting false
			// with cleaning Adopt gives true, and any other pair gives false.
			_cleanPasswords = (!PasswordSetting.PreferredValue && PasswordCleaning.PreferredValue == CleaningResult.Adopt);

			AutoCompleteSetting = _elbeViaBaseViewModel.SecuritySuggestionViewModel.Settings.FirstOrDefault(x =>
				x.BrowserSettingType == BrowserSettingType.Completion);

			AutoCompleteCleaning = _elbeViaBaseViewModel.CleaningSuggestionViewModel.Cleanings.FirstOrDefault(x =>
				x.BrowserCleaningType == BrowserCleaningType.InputsAndFormsData);

			_cleanAutoComplete = (!AutoCompleteSetting.PreferredValue && AutoCompleteCleaning.PreferredValue == CleaningResult.Adopt);

			TrackingCookies = _elbeViaBaseViewModel.CleaningSuggestionViewModel.Cleanings.FirstOrDefault(x =>
				x.BrowserCleaningType == BrowserCleaningType.GoogleCookies);

			YouTubeCookies = _elbeViaBaseViewModel.CleaningSuggestionViewModel.Cleanings.FirstOrDefault(x =>
				x.BrowserCleaningType == BrowserCleaningType.YouTubeCookies);

			// Cookie choices mirror their cleaning alone, with no paired setting.
			_cleanTrackingCookies = (TrackingCookies.PreferredValue == CleaningResult.Adopt);
			_cleanYouTubeCookies = (YouTubeCookies.PreferredValue == CleaningResult.Adopt);

			if (ShowGRadar)
			{
				// The radar choices start from the radar's current values, so saving unchanged
				// choices toggles nothing.
				_activateGRadar = _elbeViaBaseViewModel.GRadarViewModel.GRadar.Value;
				_gRadarAutostart = _elbeViaBaseViewModel.GRadarViewModel.GRadarAutoStart.Value;
			}
		}

		private void ShowView(object obj)
		{
			SelectedView = obj as string;
		}
	}
}
