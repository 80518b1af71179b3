/*
 * Wraps one GoogleEntity for the view. It builds one child view model per setting and per
 * cleaning, forwards the entity's name, state and counts, and re-raises its events with itself as
 * sender. OptimizeSettings and PerformCleaning call the entity only when its counts show work to
 * do.
 */
using System.Collections.ObjectModel;
using System.Linq;
using AbCommons.ViewModels;
using AbLog.Commons.Interfaces;
using AntiBrowserSpyLibrary.Models;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyLibrary.Utils.Delegates;

namespace ElbeVia.ViewModel.ViewModels
{
    /// <summary>
    /// View model for one Google product; like BrowserEntityViewModel it forwards the entity's
    /// counts and events, with one view model per setting and cleaning.
    /// </summary>
    public class GoogleEntityViewModel : BaseViewModel
    {
        private readonly IAbLog _log;
        private readonly GoogleEntity _googleEntity;

        public event IntChangedDelegate OpenCleaningCountChanged;
        public event IntChangedDelegate WrongSettingsCountChanged;
        public event DefaultDelegate ActiveStatusChanged;

        public ObservableCollection<GoogleSettingViewModel> Settings { get; }

        public ObservableCollection<GoogleCleaningViewModel> Cleanings { get; }

        public GoogleType GoogleType => _googleEntity.GoogleType;

        public string Name => _googleEntity.Name;

        public bool IsInstalled => _googleEntity.IsInstalled;

        public bool IsActive => _googleEntity.IsActive;

        public int WrongSettingsCount => _googleEntity.WrongSettingsCount;

        public int OpenCleaningCount => _googleEntity.OpenCleaningCount;

        public GoogleEntityViewModel(IAbLog log, GoogleEntity googleEntity)
        {
            _log = log;
            _googleEntity = googleEntity;
            // Both lists are built once here and this class never adds or removes items later. The
            // child view models follow their own model's events, so their values stay current.
            Settings = new ObservableCollection<GoogleSettingViewModel>(googleEntity.Settings.Select(x => new GoogleSettingViewModel(x)));
            Cleanings = new ObservableCollection<GoogleCleaningViewModel>(googleEntity.Cleanings.Select(x => new GoogleCleaningViewModel(x)));

            // Each handler first refreshes the bound property, then re-raises the event so
            // listeners receive this view model rather than the entity.
            _googleEntity.ActiveStatusChanged += sender =>
            {
                InvokePropertyChanged(nameof(IsActive));
                ActiveStatusChanged?.Invoke(this);
            };
            _googleEntity.OpenCleaningCountChanged += (sender, oldValue, newValue) =>
            {
                InvokePropertyChanged(nameof(OpenCleaningCount));
                // The old and new counts pass through unchanged; a change from 3 to 2 arrives as
                // 3, 2.
                OpenCleaningCountChanged?.Invoke(this, oldValue, newValue);
            };
            _googleEntity.WrongSettingsCountChanged += (sender, oldValue, newValue) =>
            {
                InvokePropertyChanged(nameof(WrongSettingsCount));
                WrongSettingsCountChanged?.Invoke(this, oldValue, newValue);
            };
        }

        public void OptimizeSettings()
        {
            // With a count of 0, nothing is logged and the entity is not called; PerformCleaning
            // guards the same way.
            if (WrongSettingsCount > 0)
            {
                _log?.Debug($"Optimizing settings of {Name}");
                _googleEntity.SetSettingsToPreferred();
            }
        }

        public void PerformCleaning()
        {
            if (OpenCleaningCount > 0)
            {
                _log?.Debug($"Cleaning {Name}");
                _googleEntity.PerformCleaning();
            }
        }

        public override string ToString()
        {
            return $"{nameof(GoogleEntityViewModel)} - Type: {GoogleType}";
        }
    }
}
