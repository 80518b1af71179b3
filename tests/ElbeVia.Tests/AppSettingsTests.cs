/*
 * Checks that AppSettings.Load, given a path in a folder that does not exist yet, yields the
 * defaults, and that a changed value saved there comes back on a later Load of the same path.
 */
using System;
using System.IO;
using ElbeVia.Commons.Model.Settings;
using Xunit;

namespace ElbeVia.Tests
{
    public class AppSettingsTests
    {
        [Fact]
        public void MissingFileGivesDefaultsAndSavedChangeLoadsBack()
        {
            // The folder is never created here, so the Delete at the end throws unless loading or
            // saving made it.
            var path = Path.Combine(Path.GetTempPath(), "elbevia-" + Guid.NewGuid(), "settings.json");

            var settings = AppSettings.Load(path);
            Assert.True(settings.ShowWizardDialog);
            Assert.True(settings.ShowBackupDialogWarning);
            Assert.False(settings.ShowTestimonial);

            settings.ShowWizardDialog = false;
            settings.Save();

            Assert.False(AppSettings.Load(path).ShowWizardDialog);
            Assert.True(AppSettings.Load(path).ShowGoogleChromePreferencesSyncWarning);
            Directory.Delete(Path.GetDirectoryName(path), true);
        }
    }
}
