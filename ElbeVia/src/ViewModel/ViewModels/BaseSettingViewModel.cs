/*
 * Wraps one browser setting for binding: it exposes the setting's preferred value and translation
 * keys, forwards toggle and refresh calls to it, and raises property changes when the setting
 * reports a new preferred value. A toggle from the UI also looks up the matching cleaning entry in
 * the cleaning suggestions and may open a dialog to align the two. Long descriptions are not shown
 * here; each instance raises one shared static event that a listener turns into a display.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using AntiBrowserSpyLibrary.Manager.Static;
using AntiBrowserSpyLibrary.Models.Setting;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyLibrary.Utils.Delegates;
using ElbeVia.View.Dialogs;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ElbeVia.ViewModel.ViewModels
{
	public class BaseSettingViewModel : BaseViewModel
	{
		private readonly BaseSetting _baseSetting;

		/// <summary>
		/// Static, so one subscriber receives requests from every setting; the arguments are the
		/// sender, the title key, the long description key and the setting's default preferred
		/// value.
		/// </summary>
		public static event DescriptionDelegate ShowLongDescriptionEvent;

		public bool PreferredValue => _baseSetting.PreferredValue;
		public bool IsUserPreferredValue => _baseSetting.IsUserPreferredValue();
		public GoogleSettingType GoogleSettingType => _baseSetting.GoogleSettingType;
		public BrowserSettingType BrowserSettingType => _baseSetting.BrowserSettingType;

		/// <summary>
		/// Title, Description and LongDescription are translation keys, not display text: the
		/// setting's own names get this prefix, and SortingName looks the title key up in the
		/// current language.
		/// </summary>
		private const string LanguagePrefix = "ElbeVia.Setting.";
		public string Title => LanguagePrefix + _baseSetting.Title;
		public string Description => LanguagePrefix + _baseSetting.Description;
		public string LongDescription => LanguagePrefix + _baseSetting.LongDescription;

		public string SortingName => AbstractApplication.Language.GetTranslation(Title);

		public ICommand ToggleSuggestionCommand { get; set; }
		public ICommand ShowLongDescriptionCommand { get; set; }
		public ICommand HideLongDescriptionCommand { get; set; }

		public BaseSettingViewModel(BaseSetting baseSetting)
		{
			// In the designer the constructor stops here, so the setting stays null and no
			// commands are created.
			if (HelpProvider.IsDesign)
			{
				return;
			}

			_baseSetting = baseSetting;
			_baseSetting.PreferredValueChanged += OnPreferredValueChanged;

			InitCommands();
		}

		private void OnPreferredValueChanged(object sender, bool oldValue, bool newValue)
		{
			// Both properties depend on the preferred value, so both bindings are refreshed on
			// each change.
			InvokePropertyChanged(nameof(PreferredValue));
			InvokePropertyChanged(nameof(IsUserPreferredValue));
		}

		private void InitCommands()
		{
			ToggleSuggestionCommand = new RelayCommand(ToggleSuggestion);
			ShowLongDescriptionCommand = new RelayCommand(ShowLongDescription);
			HideLongDescriptionCommand = new RelayCommand(HideLongDescription);
		}

		/// <summary>
		/// Toggles first, then reads PreferredValue again to compare it with the paired cleaning.
		/// Only Completion pairs with InputsAndFormsData, and only SavingUserNamesAndPasswords
		/// pairs with DeleteSavedFormsAndPasswords; other setting types never open the dialog.
		/// </summary>
		private void ToggleSuggestion(object obj)
		{
			ToggleSuggestion();

			BaseCleaningViewModel alignedCleaning = null;
			if (BrowserSettingType == BrowserSettingType.Completion)
			{
				alignedCleaning = App.ElbeViaBaseViewModel.CleaningSuggestionViewModel.Cleanings.FirstOrDefault(x =>
					x.BrowserCleaningType == BrowserCleaningType.InputsAndFormsData);
			}
			else if (BrowserSettingType == BrowserSettingType.SavingUserNamesAndPasswords)
			{
				alignedCleaning = App.ElbeViaBaseViewModel.CleaningSuggestionViewModel.Cleanings.FirstOrDefault(x =>
					x.BrowserCleaningType == BrowserCleaningType.DeleteSavedFormsAndPasswords);
			}

			if (alignedCleaning != null)
			{
				if (BrowserSettingType == BrowserSettingType.Completion ||
					BrowserSettingType == BrowserSettingType.SavingUserNamesAndPasswords)
				{
					// The dialog opens when the setting and the cleaning point the same way. For
					// example, the setting is now false and the cleaning is Avoid (false ==
					// false), or the setting is true and the cleaning is Adopt.
					if (PreferredValue == (alignedCleaning.PreferredValue == CleaningResult.Adopt))
					{
						var dialog = new AlignCleaningSuggestionDialog
						{
							DataContext = App.ElbeViaBaseViewModel,
							Owner = Application.Current.MainWindow,
							BaseCleaning = alignedCleaning,
							BaseSetting = this
						};
						// The dialog is modal, so the command returns only after it closes.
						dialog.ShowDialog();
					}
				}
			}
		}

		public void ToggleSuggestion()
		{
			// Passes the negated current value, so each call flips the setting.
			_baseSetting.TogglePreferredValue(!PreferredValue);
		}

		public void ToggleSuggestion(bool value)
		{
			_baseSetting.TogglePreferredValue(value);
		}

		public void RefreshSuggestion()
		{
			_baseSetting.RefreshPreferredValue();
		}

		private void ShowLongDescription(object obj)
		{
			ShowLongDescriptionEvent?.Invoke(this, Title, LongDescription, _baseSetting.GetDefaultPreferredValue());
		}

		private void HideLongDescription(object obj)
		{
			// Empty keys and false tell the listener to clear the description.
			ShowLongDescriptionEvent?.Invoke(this, "", "", false);
		}

		public override string ToString()
		{
			return _baseSetting.ToString();
		}
	}
}
