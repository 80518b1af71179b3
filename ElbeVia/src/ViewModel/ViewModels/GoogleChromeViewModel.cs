using System.Linq;
using AntiBrowserSpyLibrary.Utils;

namespace ElbeVia.ViewModel.ViewModels
{
	/// <summary>
	/// Panel of the GoogleChrome screen; its controls bind to the Google Chrome entity.
	/// </summary>
	public class GoogleChromeViewModel : SlideInPanelBaseViewModel
	{
		private const string InitialView = "Settings";

		public BrowserEntityViewModel GoogleChromeEntityViewModel { get; }

		public GoogleChromeViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel) : base(elbeViaBaseViewModel, InitialView)
		{
			GoogleChromeEntityViewModel = elbeViaBaseViewModel.BrowserEntityViewModels.FirstOrDefault(x => x.BrowserType == BrowserType.GoogleChrome);
		}
	}
}
