/*
 * Drives a slide-in panel that starts on the history view and holds a child view model for the
 * street view steps. It also offers two commands that open fixed web pages in the default browser.
 * View switching comes from the base panel class, and a failed browser launch is logged and
 * otherwise ignored.
 */
using AbCommons.Commands;
using AbDefault;
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace ElbeVia.ViewModel.ViewModels
{
	public class GoogleAndMeViewModel : SlideInPanelBaseViewModel
	{
		private const string InitialView = "GoogleHistory";
        private const string GoogleSearchUrl = "https://support.google.com/legal/contact/lr_eudpa?product=websearch";
        private const string GoogleHistoryUrl = "https://myactivity.google.com/myactivity";

		private string _selectedGoogleSearchView;

		public string SelectedGoogleSearchView {
			get => _selectedGoogleSearchView;
			set { SetProperty(ref _selectedGoogleSearchView, value); }
		}

		public GoogleStreetViewModel GoogleStreetViewModel { get; set; }

		public ICommand OpenGoogleSearchInBrowserCommand { get; set; }
		public ICommand OpenGoogleHistoryInBrowserCommand { get; private set; }

		/// <summary>
		/// The base constructor selects InitialView before the child view model and the commands
		/// are created.
		/// </summary>
		public GoogleAndMeViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel) : base(elbeViaBaseViewModel, InitialView)
		{
			GoogleStreetViewModel = new GoogleStreetViewModel();
			InitCommands();
		}

		private void InitCommands()
		{
			OpenGoogleSearchInBrowserCommand = new RelayCommand(OpenGoogleSearchInBrowser);
			OpenGoogleHistoryInBrowserCommand = new RelayCommand(OpenGoogleHistoryInBrowser);
		}

		private void OpenGoogleSearchInBrowser(object obj)
		{
			// Any exception from Process.Start is caught and logged, so the command never passes
			// it on to the UI.
			try
			{
				Process.Start(GoogleSearchUrl);
			}
			catch (Exception e)
			{
				AbstractApplication.Log?.Error($"Error while opening Google Search form with default browser", e);
			}
		}

		private void OpenGoogleHistoryInBrowser(object obj)
		{
			try
			{
				Process.Start(GoogleHistoryUrl);
			}
			catch (Exception e)
			{
				AbstractApplication.Log?.Error($"Error while opening Google History with default browser", e);
			}
		}
	}
}
