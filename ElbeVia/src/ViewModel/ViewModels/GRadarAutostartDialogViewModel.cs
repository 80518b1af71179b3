/*
 * Keeps a reference to the main view model for an autostart dialog and adds no behaviour of its
 * own.
 */
using AbCommons.ViewModels;

namespace ElbeVia.ViewModel.ViewModels
{
	public class GRadarAutostartDialogViewModel : BaseViewModel
	{
		private readonly ElbeViaBaseViewModel _elbeViaBaseViewModel;

		public GRadarAutostartDialogViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel)
		{
			_elbeViaBaseViewModel = elbeViaBaseViewModel;
		}
	}
}
