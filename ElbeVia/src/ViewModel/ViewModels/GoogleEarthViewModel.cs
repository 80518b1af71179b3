/*
 * Passes the main view model and GoogleType.Google to the shared base and adds nothing else.
 */
using AntiBrowserSpyLibrary.Utils;

namespace ElbeVia.ViewModel.ViewModels
{
	public class GoogleEarthViewModel : GoogleViewBaseViewModel
	{
		public GoogleEarthViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel) : base(elbeViaBaseViewModel, GoogleType.Google)
		{
		}
	}
}
