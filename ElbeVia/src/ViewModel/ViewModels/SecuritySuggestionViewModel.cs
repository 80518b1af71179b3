/*
 * Builds the list of setting view models shown as security suggestions from the library's
 * settings, leaving out a fixed set of setting types. It also offers a reset that flips back each
 * setting whose value the user chose. The reset runs on a background task while the main window
 * shows a progress overlay, and the overlay is cleared on the UI context afterwards. The wizard
 * reads Settings from this object, so this object must be built first.
 */
using AbCommons.Commands;
using AbCommons.Extensions.System.Threading.Tasks;
using AbCommons.ViewModels;
using AbDefault;
using AntiBrowserSpyLibrary.Manager.Static;
using AntiBrowserSpyLibrary.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ElbeVia.ViewModel.ViewModels
{
	public class SecuritySuggestionViewModel : BaseViewModel
	{
		private readonly ElbeViaBaseViewModel _elbeViaBaseViewModel;

		private ObservableCollection<BaseSettingViewModel> _settings;

		public ObservableCollection<BaseSettingViewModel> Settings {
			get => _settings;
			set => SetProperty(ref _settings, value);
		}

		public ICommand ResetSecuritySuggestionsCommand { get; set; }

		public SecuritySuggestionViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel)
		{
			// In the designer Settings stays null and the reset command is not created.
			if (HelpProvider.IsDesign)
			{
				return;
			}

			_elbeViaBaseViewModel = elbeViaBaseViewModel;

			InitSettings();

			ResetSecuritySuggestionsCommand = new RelayCommand(ResetSecuritySuggestions);
		}

		private void InitSettings()
		{
			var settings = new List<BaseSettingViewModel>();
			foreach (var setting in SuggestionManager.BaseSettings)
			{
				// Settings of these types are skipped and get no view model, so neither the list
				// nor the reset can reach them.
				if (setting.BrowserSettingType == BrowserSettingType.BackgroundModeEnabled ||
						setting.BrowserSettingType == BrowserSettingType.ShortcutCreationDisabled ||
						setting.BrowserSettingType == BrowserSettingType.ShortcutOverwritingDisabled ||
						setting.BrowserSettingType == BrowserSettingType.ShortcutRemovalDisabled ||
						setting.BrowserSettingType == BrowserSettingType.ExtensionUpdateDisabled ||
						setting.BrowserSettingType == BrowserSettingType.BlockAdsEnabled ||
						setting.BrowserSettingType == BrowserSettingType.AdMonetizationOptInEnabled ||
						setting.BrowserSettingType == BrowserSettingType.DisableFlash ||
						setting.BrowserSettingType == BrowserSettingType.HardwareAccelerationEnabled ||
						setting.BrowserSettingType == BrowserSettingType.ActivateProtectiveDomStorage ||
						setting.BrowserSettingType == BrowserSettingType.HyperlinkAuditingDisabled ||
						setting.BrowserSettingType == BrowserSettingType.DisallowDoNotTrackDisabled ||
						setting.BrowserSettingType == BrowserSettingType.AllowVerboseTooltips ||
						setting.BrowserSettingType == BrowserSettingType.PrintToolbarEnabled ||
						setting.BrowserSettingType == BrowserSettingType.NetworkPredictionDisabled ||
						setting.BrowserSettingType == BrowserSettingType.DhcpWpadOptionDisabledEnabled ||
						setting.BrowserSettingType == BrowserSettingType.BrowserLogEnabled)
				{
					continue;
				}

				settings.Add(new BaseSettingViewModel(setting));
			}

			// The collection is replaced once, so one change notification covers the whole list.
			Settings = new ObservableCollection<BaseSettingViewModel>(settings);
		}

		private void ResetSecuritySuggestions(object obj)
		{
			_elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = true;

			// FromCurrentSynchronizationContext captures the thread that runs the command, so the
			// overlay is hidden on that thread once the task ends.
			Task.Factory.StartNew(ResetSecuritySuggestions)
				.LogExceptions(AbstractApplication.Log)
				.ContinueWith(task =>
					{
						_elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = false;
					}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		public void ResetSecuritySuggestions()
		{
			// Only settings with IsUserPreferredValue true are toggled, each once; the filter is
			// checked per item as the loop reaches it.
			foreach (var setting in Settings.Where(x => x.IsUserPreferredValue))
			{
				setting.ToggleSuggestion();
			}
		}
	}
}
