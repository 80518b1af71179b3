/*
 * Builds the application in a fixed order. It creates the data folder and the log first, then the
 * language and app information, then the settings, the GRadar database and the services. Only then
 * does it build the view model tree and the main window. The window is shown before the optional
 * wizard and backup dialogs so it can own them; both dialogs are modal, so the backup dialog
 * appears only after the wizard closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using AbCommons.Helper;
using AbCommons.Models;
using AbDefault;
using AbLanguage;
using AbLog.Commons;
using AbRegistration;
using AntiBrowserSpyLibrary.Manager;
using ElbeVia.Commons.Model.Settings;
using ElbeVia.Helper;
using ElbeVia.View.Dialogs;
using ElbeVia.View.Windows;
using ElbeVia.ViewModel.ViewModels;

namespace ElbeVia
{
    /// <summary>
    /// The start: creates the log, language, settings and services, then the view models and the
    /// main window. "--gradar" opens the window on the GRadar panel.
    /// </summary>
    public partial class App
    {
        private const string CompanyName = "ElbeVia";
        private const string ProductName = "ElbeVia";
        public const string GRadarModeArgument = "--gradar";

        public static ElbeViaBaseViewModel ElbeViaBaseViewModel { get; private set; }
        public static AppSettings Settings { get; private set; }
        public static GRadarSettings GRadarSettings { get; private set; }
        public static bool GRadarMode { get; private set; }
        public static LibraryManager LibraryManager { get; private set; }
        public static BackupServiceProxy BackupServiceProxy { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), CompanyName, ProductName);
            // The log file and the GRadar database both live in this folder, so it must exist
            // before either is created.
            Directory.CreateDirectory(appDataPath);
            Log = new FileLog(Path.Combine(appDataPath, "ElbeVia.log"));
            Language = new Language();
            AppInformation = new AppInformation(CompanyName, ProductName);

            Settings = AppSettings.Load(ApplicationPathHelper.GetApplicationJsonSettingsPath(AppInformation));
            GRadarSettings = new GRadarSettings(new GRadarDatabase(AppInformation, Log, appDataPath, true));
            LibraryManager = LibraryManager.Instance;
            BackupServiceProxy = new BackupServiceProxy();
            // Contains compares whole arguments exactly, so "--GRadar" or "--gradar=1" does not
            // switch the mode.
            GRadarMode = e.Args.Contains(GRadarModeArgument);

            ElbeViaBaseViewModel = new ElbeViaBaseViewModel(Log);
            var mainWindow = new MainWindow { DataContext = ElbeViaBaseViewModel };
            MainWindow = mainWindow;
            // When the sender is not a Window, the trial screen is parented to the main window
            // instead.
            ElbeViaBaseViewModel.MainWindowViewModel.ShowTrialScreen += sender => AbRegistrationFacade.ShowTrialScreen(sender as Window ?? mainWindow);
            ElbeViaBaseViewModel.DashboardViewModel.ShowGRadarScreen += sender => AbRegistrationFacade.ShowTrialScreen(sender as Window ?? mainWindow);
            mainWindow.Show();

            // ShowDialog blocks until the wizard closes, so OnStartup does not return before then.
            if (Settings.ShowWizardDialog)
            {
                new WizardDialog { Owner = mainWindow, DataContext = ElbeViaBaseViewModel }.ShowDialog();
            }
            if (Settings.ShowBackupDialogWarning)
            {
                new BackupDialog { Owner = mainWindow, DataContext = ElbeViaBaseViewModel }.ShowDialog();
            }
        }
    }
}
