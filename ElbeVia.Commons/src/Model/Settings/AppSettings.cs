/*
 * Application preferences persisted through BaseSettings, with most prompts shown by default; only
 * ShowTestimonial defaults to false. Load hides the base Load and returns the typed AppSettings
 * read from the given file.
 */
using AbCommons.Models;

namespace ElbeVia.Commons.Model.Settings
{
    public class AppSettings : BaseSettings
    {
        public AppSettings(string path) : base(path)
        {
        }
        public AppSettings()
        {
        }

        public bool ShowAutostartDialog { get; set; } = true;
        public bool ShowTestimonial { get; set; }
        public bool ShowWizardDialog { get; set; } = true;
        public bool ShowBackupDialogWarning { get; set; } = true;
        public bool ShowGoogleChromePreferencesSyncWarning { get; set; } = true;

        public static new AppSettings Load(string filePath)
        {
            // Load settings
            return BaseSettings.Load<AppSettings>(filePath);
        }
    }
}
