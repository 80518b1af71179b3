/*
 * Passes the main view model and GoogleType.GoogleToolbar to the shared base and adds nothing
 * else.
 */
using AntiBrowserSpyLibrary.Utils;

namespace ElbeVia.ViewModel.ViewModels
{
	public class GoogleToolbarViewModel : GoogleViewBaseViewModel
	{
		public GoogleToolbarViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel) : base(elbeViaBaseViewModel, GoogleType.GoogleToolbar)
		{
		}
	}
}
