using System.Linq;
using AntiBrowserSpyLibrary.Utils;

namespace ElbeVia.ViewModel.ViewModels
{
	/// <summary>
	/// Panel of the TrackingCookies screen; its controls bind to the Google Chrome entity.
	/// </summary>
	public class TrackingCookiesViewModel : SlideInPanelBaseViewModel
	{
		private const string InitialView = "TrackingCookies";

		public BrowserEntityViewModel GoogleChromeEntityViewModel { get; }

		public TrackingCookiesViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel) : base(elbeViaBaseViewModel, InitialView)
		{
			GoogleChromeEntityViewModel = elbeViaBaseViewModel.BrowserEntityViewModels.FirstOrDefault(x => x.BrowserType == BrowserType.GoogleChrome);
		}
	}
}
