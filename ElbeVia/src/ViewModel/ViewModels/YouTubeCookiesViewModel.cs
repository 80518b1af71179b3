using System.Linq;
using AntiBrowserSpyLibrary.Utils;

namespace ElbeVia.ViewModel.ViewModels
{
	/// <summary>
	/// Panel of the YouTubeCookies screen; its controls bind to the Google Chrome entity.
	/// </summary>
	public class YouTubeCookiesViewModel : SlideInPanelBaseViewModel
	{
		private const string InitialView = "YouTubeCookies";

		public BrowserEntityViewModel GoogleChromeEntityViewModel { get; }

		public YouTubeCookiesViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel) : base(elbeViaBaseViewModel, InitialView)
		{
			GoogleChromeEntityViewModel = elbeViaBaseViewModel.BrowserEntityViewModels.FirstOrDefault(x => x.BrowserType == BrowserType.GoogleChrome);
		}
	}
}
