/*
 * Runs a two-step guide. It starts on the Start view, and opening the maps page in the browser
 * moves it to Step2. ShowViewCommand can jump to any view name passed as its parameter.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace ElbeVia.ViewModel.ViewModels
{
	public class GoogleStreetViewModel : BaseViewModel
	{
		private const string StartView = "Start";
		private const string Step2View = "Step2";

		private const string GoogleMapsUrl = "https://www.google.de/maps/";

		public string DefaultView { get; } = StartView;

		private string _selectedView;
		public string SelectedView {
			get => _selectedView;
			set { SetProperty(ref _selectedView, value); }
		}

		public ICommand ShowViewCommand { get; set; }
		public ICommand OpenGoogleStreetViewCommand { get; set; }

		public GoogleStreetViewModel()
		{
			InitCommands();

			SelectedView = DefaultView;
		}

		private void InitCommands()
		{
			ShowViewCommand = new RelayCommand(ShowView);
			OpenGoogleStreetViewCommand = new RelayCommand(OpenGoogleStreetView);
		}

		private void ShowView(object obj)
		{
			// A parameter that is not a string yields null, which leaves no view selected.
			SelectedView = obj as string;
		}

		private void OpenGoogleStreetView(object obj)
		{
			try
			{
				Process.Start(GoogleMapsUrl);
				// Set only after Process.Start returns, so a failed launch keeps the current step.
				SelectedView = Step2View;
			}
			catch (Exception e)
			{
				AbstractApplication.Log?.Error($"Error while opening Google Street View with default browser", e);
			}
		}
	}
}
