/*
 * Backs a view for one Google product type. It picks the matching GoogleEntityViewModel from
 * ElbeViaBaseViewModel and offers commands to optimize that entity's settings and perform its
 * cleanings. Each command is enabled only while the entity reports something to do. The work runs
 * on a background task with the main window's progress overlay shown, and a continuation on the UI
 * context hides it again.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbDefault;
using AbCommons.Extensions.System.Threading.Tasks;
using AntiBrowserSpyLibrary.Utils;

namespace ElbeVia.ViewModel.ViewModels
{
    public class GoogleViewBaseViewModel : BaseViewModel
    {
        #region private fields

        private readonly ElbeViaBaseViewModel _elbeViaBaseViewModel;

        private GoogleEntityViewModel _googleEntityViewModel;

        #endregion

        #region Properties

        public GoogleEntityViewModel GoogleEntityViewModel
        {
            get => _googleEntityViewModel;
            set => SetProperty(ref _googleEntityViewModel, value);
        }

        #endregion

        #region Commands

        public ICommand OptimizeSettingsCommand { get; set; }

        public ICommand PerformCleaningCommand { get; set; }

        #endregion

        public GoogleViewBaseViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel, GoogleType googleType)
        {
            if (HelpProvider.IsDesign)
                return;

            _elbeViaBaseViewModel = elbeViaBaseViewModel;
            
            // The first entity with a matching GoogleType is used; if none matches, the property
            // is null. The field is assigned directly, so no PropertyChanged is raised.
            _googleEntityViewModel =
                _elbeViaBaseViewModel.GoogleEntityViewModels.FirstOrDefault(x => x.GoogleType == googleType);
      
            InitCommands();
        }

        #region private method

        #region init

        private void InitCommands()
        {
            // Each CanExecute predicate reads the entity's current count every time it is queried.
            OptimizeSettingsCommand = new RelayCommand(OptimizeSettings, CanOptimizeSettings);
            PerformCleaningCommand = new RelayCommand(PerformCleaning, CanPerformCleaning);
        }

        #endregion

        private bool CanOptimizeSettings(object obj)
        {
            // Enabled only while at least one setting is counted as wrong; a count of 0 disables
            // the command.
            return GoogleEntityViewModel.WrongSettingsCount > 0;
        }

        private void OptimizeSettings(object obj)
        {
            // The overlay is shown before the task starts. The continuation hides it whether the
            // task succeeded or failed.
            _elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = true;
            Task.Factory.StartNew(() =>
            {
                GoogleEntityViewModel.OptimizeSettings();
            }).LogExceptions(AbstractApplication.Log).ContinueWith((task) =>
            {
                _elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private bool CanPerformCleaning(object obj)
        {
            // Enabled only while at least one cleaning is still open.
            return GoogleEntityViewModel.OpenCleaningCount > 0;
        }

        private void PerformCleaning(object obj)
        {
            _elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = true;
            Task.Factory.StartNew(() =>
            {
                GoogleEntityViewModel.PerformCleaning();
            }).LogExceptions(AbstractApplication.Log).ContinueWith((task) =>
            {
                _elbeViaBaseViewModel.MainWindowViewModel.ShowProgressOverlay = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
