/*
 * Holds the main view model reference for a sync warning dialog and defines no properties or
 * commands beyond its base.
 */
using AbCommons.ViewModels;

namespace ElbeVia.ViewModel.ViewModels
{
	public class GoogleChromeSyncWarningDialogViewModel : BaseViewModel
	{
		private readonly ElbeViaBaseViewModel _elbeViaBaseViewModel;

		public GoogleChromeSyncWarningDialogViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel)
		{
			_elbeViaBaseViewModel = elbeViaBaseViewModel;
		}
	}
}
