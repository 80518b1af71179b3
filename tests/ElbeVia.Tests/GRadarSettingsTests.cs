/*
 * Exercises GRadarSettings over a GRadarDatabase kept in a temp folder that is new for each test
 * and removed afterwards. The tests show that the database puts its file into an empty folder and
 * throws FileNotFoundException when the app's default file under Assets/Database is absent. They
 * also show that a true fourth argument makes the database writable, and that settings fall back
 * to defaults when a value is missing or not a number. A database built without that argument
 * drops writes and refuses the second GRadarSettings argument.
 */
using System;
using System.IO;
using AbCommons.Helper;
using ElbeVia.Commons.Model.Settings;
using Xunit;

namespace ElbeVia.Tests
{
    public class GRadarSettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test gets its own
        /// folder: the constructor creates it and Dispose deletes it with everything in it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "elbevia-" + Guid.NewGuid());

        public GRadarSettingsTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void FreshFolderGetsDefaultDatabaseAndDefaults()
        {
            // The folder starts empty, so the file asserted below is one the database placed there
            // itself.
            var settings = new GRadarSettings(new GRadarDatabase(null, null, _folder, true));

            Assert.True(File.Exists(Path.Combine(_folder, GRadarDatabase.DatabaseFileName)));
            // 30 and 0 are what the properties give when nothing has been stored.
            Assert.Equal(30, settings.GoogleTracesInterval);
            Assert.Equal(0, settings.GoogleTracesPerformLastAction);
            Assert.False(settings.BrowserCheckOptimizeAutomatically);
            Assert.False(settings.BrowserMaskShowActiveNotification);
            Assert.True(settings.BrowserMaskEnabled);
            Assert.True(settings.GoogleTracesAskForCleaningPermission);
        }

        [Fact]
        public void WrittenValuesReadBackFromNewDatabase()
        {
            // Values written here are read back at once, and again through a new database built
            // without the fourth argument on the same folder, so they reached the file.
            var settings = new GRadarSettings(new GRadarDatabase(null, null, _folder, true), true);
            Assert.False(settings.BrowserCheckOptimizeAutomatically);
            settings.GoogleTracesInterval = 45;
            settings.BrowserMaskEnabled = false;
            settings.BrowserCheckOptimizeAutomatically = true;
            Assert.Equal(45, settings.GoogleTracesInterval);
            Assert.True(settings.BrowserCheckOptimizeAutomatically);

            var reread = new GRadarSettings(new GRadarDatabase(null, null, _folder));
            Assert.Equal(45, reread.GoogleTracesInterval);
            Assert.False(reread.BrowserMaskEnabled);
            Assert.True(reread.BrowserCheckOptimizeAutomatically);
        }

        [Fact]
        public void ReadOnlyDatabaseWritesNothingAndRefusesCache()
        {
            var readOnly = new GRadarDatabase(null, null, _folder);
            // This write throws nothing but is dropped: a writable database opened afterwards on
            // the same folder still reads the default 30.
            new GRadarSettings(readOnly).GoogleTracesInterval = 45;

            Assert.Equal(30, new GRadarSettings(new GRadarDatabase(null, null, _folder, true)).GoogleTracesInterval);
            // The second GRadarSettings argument is refused with ArgumentException when the
            // database was built without the fourth argument.
            Assert.Throws<ArgumentException>(() => new GRadarSettings(readOnly, true));
        }

        [Fact]
        public void StoredValueThatIsNoNumberReadsAsDefault()
        {
            var database = new GRadarDatabase(null, null, _folder, true);
            database.SaveSetting(GRadarDatabase.SettingsTableName, "GoogleTracesInterval", "soon");

            // The stored text is not a number, so the interval reads as its default 30 instead of
            // throwing.
            Assert.Equal(30, new GRadarSettings(database).GoogleTracesInterval);
        }

        [Fact]
        public void MissingDefaultDatabaseThrows()
        {
            // Moves the app's default database file aside so the constructor cannot find it; the
            // finally block puts it back even when the assertion fails, because every other test
            // needs it.
            var defaultDatabase = Path.Combine(ApplicationPathHelper.GetApplicationPath(), "Assets", "Database", GRadarDatabase.DatabaseFileName);
            File.Move(defaultDatabase, defaultDatabase + ".moved");
            try
            {
                Assert.Throws<FileNotFoundException>(() => new GRadarDatabase(null, null, _folder));
            }
            finally
            {
                File.Move(defaultDatabase + ".moved", defaultDatabase);
            }
        }
    }
}
