/*
 * Base for panels that switch between named views. It keeps the main view model for subclasses,
 * starts on the view name given to the constructor, and lets ShowViewCommand select another view
 * by its string parameter.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using System.Windows.Input;

namespace ElbeVia.ViewModel.ViewModels
{
	public class SlideInPanelBaseViewModel : BaseViewModel
	{
		protected readonly ElbeViaBaseViewModel _elbeViaBaseViewModel;

		private string _selectedView;
		public string SelectedView {
			get => _selectedView;
			set { SetProperty(ref _selectedView, value); }
		}

		public ICommand ShowViewCommand { get; set; }

		public SlideInPanelBaseViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel, string defaultView)
		{
			_elbeViaBaseViewModel = elbeViaBaseViewModel;

			ShowViewCommand = new RelayCommand(ShowView);

			SelectedView = defaultView;
		}

		private void ShowView(object obj)
		{
			// A parameter that is not a string sets null.
			SelectedView = obj as string;
		}
	}
}
