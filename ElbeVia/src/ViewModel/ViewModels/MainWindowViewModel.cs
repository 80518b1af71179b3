/*
 * Drives the main window shell. It holds the selected view name that switches the content area,
 * plus flags that run the progress overlay animation and put a blur effect over the panel. It also
 * provides commands for the window's minimize, close, manual, purchase, view and tooltip buttons.
 * The constructor picks the starting view from App.GRadarMode and subscribes to language changes
 * so the language-dependent tab visibility is refreshed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Effects;
using AbCommons.Commands;
using AbCommons.Helper;
using AbCommons.ViewModels;
using AbDefault;
using AbGui.Controls.Dialogs.AbMessageBox;
using AbLanguage.Model;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyLibrary.Utils.Delegates;
using ElbeVia.Commons.Controls;
using ZetaLongPaths;

namespace ElbeVia.ViewModel.ViewModels
{
    public class MainWindowViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised by BuyFullVersionCommand with its command parameter; with no subscriber that
        /// command does nothing.
        /// </summary>
        public event DefaultDelegate ShowTrialScreen;

        public Visibility ShowMaximizeButton { get; set; }

        /// <summary>
        /// Computed from the current language, so it has no notification of its own;
        /// Language_LanguageChanged raises it when the language switches.
        /// </summary>
        public Visibility ShowGoogleAntraegeTabs => AbDefault.AbstractApplication.Language.IsGermanSelected ? Visibility.Visible : Visibility.Collapsed;

        private readonly ElbeViaBaseViewModel _elbeViaBaseViewModel;

        private Effect _panelEffect;

        private const string DashboardView = "Dashboard";
        /// <summary>
        /// Public view names that other code passes to ShowViewCommand;
        /// GRadarViewModel.MoveToCleaningOptions passes SettingsView this way.
        /// </summary>
        public readonly string GRadarView = "GRadar";
        public readonly string SettingsView = "Settings";
        public readonly string BackupView = "Backup";

        private string _selectedView;

        private bool _showProgressOverlay;
        private bool _showBlurEffect;

        public Visibility IsDebug { get; set; } = Visibility.Collapsed;

        public Effect PanelEffect
        {
            get => _panelEffect;
            set => SetProperty(ref _panelEffect, value);
        }

        public Visibility ShowBuyButton => Visibility.Visible;
        
        public Visibility ShowCBElements => Visibility.Collapsed;

        public string SelectedView
        {
            get => _selectedView;
            set => SetProperty(ref _selectedView, value);
        }
        
        /// <summary>
        /// Initialized before the constructor body runs, so the constructor can fall back to it.
        /// </summary>
        public string DefaultMainView { get; } = DashboardView;

        public bool ShowProgressOverlay
        {
            get => _showProgressOverlay;
            // The overlay animation is started or stopped on every assignment, even when the value
            // does not change, and before the property notifies.
            set
            {
                if (value)
                {
                    ProgressOverlay.StartAnimation();
                }
                else
                {
                    ProgressOverlay.StopAnimation();
                }
                SetProperty(ref _showProgressOverlay, value);
            }
        }

        public bool ShowBlurEffect
        {
            get => _showBlurEffect;
            // A new box-kernel BlurEffect is created each time true is assigned; false clears
            // PanelEffect, which notifies through its own setter before ShowBlurEffect does.
            set
            {
                if (value)
                {
                    PanelEffect = new BlurEffect() { KernelType = KernelType.Box };
                }
                else
                {
                    PanelEffect = null;
                }

                SetProperty(ref _showBlurEffect, value);
            }
        }

        public ICommand MinimizeCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand ShowManualCommand { get; set; }
        public ICommand BuyFullVersionCommand { get; set; }
        public ICommand ShowViewCommand { get; set; }
        public ICommand ToggleDescriptionToolTipCommand { get; set; }

        public MainWindowViewModel(ElbeViaBaseViewModel elbeViaBaseViewModel)
        {
            // In the designer the constructor returns at once, so _elbeViaBaseViewModel stays
            // null, no command exists and no view is selected.
            if (HelpProvider.IsDesign)
            {
                return;
            }
            _elbeViaBaseViewModel = elbeViaBaseViewModel;
            InitCommands();
            AbDefault.AbstractApplication.Language.LanguageChanged += Language_LanguageChanged;
            // GRadar mode opens directly on the GRadar view; otherwise the dashboard is shown.
            if (App.GRadarMode)
            {
                SelectedView = GRadarView;
            }
            else
            {
                SelectedView = DefaultMainView;
            }
        }

        private void Language_LanguageChanged(LanguageMeta newLanguage)
        {
            InvokePropertyChanged(nameof(ShowGoogleAntraegeTabs));
        }

        #region Private Methods

        private void InitCommands()
        {
            MinimizeCommand = new RelayCommand(Minimize);
            CloseCommand = new RelayCommand(Close);
            ShowManualCommand = new RelayCommand(ShowManual);
            BuyFullVersionCommand = new RelayCommand(BuyFullVersion);
            ShowViewCommand = new RelayCommand(ShowView);
            ToggleDescriptionToolTipCommand = new RelayCommand(ToggleDescriptionToolTip);
        }

        /// <summary>
        /// Static window handlers: a parameter that is not a Window is ignored.
        /// </summary>
        private static void Minimize(object obj)
        {
            if (!(obj is Window window))
            {
                return;
            }
            window.WindowState = WindowState.Minimized;
        }

        private static void Close(object obj)
        {
            (obj as Window)?.Close();
        }

        /// <summary>
        /// Builds the path Docs/ElbeVia.de.pdf under the application folder when German is
        /// selected, or ElbeVia.en.pdf otherwise. Process.Start then opens that path with the
        /// program associated with the file type.
        /// </summary>
        private static void ShowManual(object obj)
        {
            var manualPath = ZlpPathHelper.Combine(
                ApplicationPathHelper.GetApplicationPath(), "Docs", AbDefault.AbstractApplication.Language.IsGermanSelected ? "ElbeVia.de.pdf" : "ElbeVia.en.pdf");
            try
            {
                System.Diagnostics.Process.Start(manualPath);
            }
            catch (Win32Exception e)
            {
                // Only this one native error code also shows the NoAppForManualWarning message;
                // every failure is logged and swallowed.
                if (e.NativeErrorCode == -2147221003)
                {
                    AbMessageBox.ShowDialog(Application.Current.FindResource("ElbeVia.NoAppForManualWarning") as string);
                }
                AbDefault.AbstractApplication.Log?.Error("No manual found", e);
            }
            catch (Exception e)
            {
                AbDefault.AbstractApplication.Log?.Error("No manual found", e);
            }
        }

        private void BuyFullVersion(object obj)
        {
            ShowTrialScreen?.Invoke(obj);
        }

        private void ShowView(object obj)
        {
            // A parameter that is not a string sets SelectedView to null.
            SelectedView = obj as string;
        }

        private void ToggleDescriptionToolTip(object obj)
        {
            if (!(obj is DescriptionToolTip descriptionToolTip))
            {
                return;
            }

            // Visible becomes Collapsed; Collapsed or Hidden becomes Visible.
            descriptionToolTip.Visibility = (descriptionToolTip.Visibility == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
        }
        #endregion Private Methods
    }
}
