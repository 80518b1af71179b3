// Stand-in for the maker's browser library (AbBrowser): backups of a browser's profile files. A
// backup is a folder named by its time under the endpoint's folder, holding a copy of each
// profile file per browser; at most the given count is kept, the oldest going first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AbBrowser.Core.Endpoint;
using AbBrowser.Core.Enums;
using AbBrowser.Core.Interfaces;
using AbBrowser.Core.Models.Backup;
using AbLog.Commons.Interfaces;

namespace AbBrowser.Core.Enums
{
    public enum BackupDataType
    {
        Preferences,
        Bookmarks,
        Cookies,
        History,
        LoginData,
        WebData
    }
}

namespace AbBrowser.Core.Interfaces
{
    public interface IBrowser
    {
        BrowserType GetBrowserType();

        string GetProfilePath();
    }
}

namespace AbBrowser.Chrome.Models
{
    public class ChromeBrowser : IBrowser
    {
        private readonly IAbLog _log;

        public ChromeBrowser(IAbLog log)
        {
            _log = log;
        }

        public BrowserType GetBrowserType() => BrowserType.GoogleChrome;

        public string GetProfilePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Google", "Chrome", "User Data", "Default");
        }
    }
}

namespace AbBrowser.Core.Endpoint
{
    public class BackupEndpoint
    {
        public IAbLog Log { get; }
        public string Folder { get; }

        public BackupEndpoint(IAbLog log, string folder)
        {
            Log = log;
            Folder = folder;
        }
    }
}

namespace AbBrowser.Core.Models.Backup
{
    public class BackupMetaData
    {
        public DateTime TimeStamp { get; }
        public string Path { get; }

        public BackupMetaData(DateTime timeStamp, string path)
        {
            TimeStamp = timeStamp;
            Path = path;
        }

        public IEnumerable<BackupDataType> GetBackupDataTypes(BrowserType browserType)
        {
            var folder = System.IO.Path.Combine(Path, browserType.ToString());
            return BackupFiles.Names.Where(x => File.Exists(System.IO.Path.Combine(folder, x.Value))).Select(x => x.Key);
        }
    }

    public class RestoreDataRequest
    {
        public IBrowser Browser { get; }
        public List<BackupDataType> DataTypes { get; }

        public RestoreDataRequest(IBrowser browser, List<BackupDataType> dataTypes)
        {
            Browser = browser;
            DataTypes = dataTypes;
        }
    }

    public class RestoreResult
    {
        public bool Success { get; }
        public List<BackupDataType> RestoredDataTypes { get; }

        public RestoreResult(bool success, List<BackupDataType> restoredDataTypes)
        {
            Success = success;
            RestoredDataTypes = restoredDataTypes;
        }
    }

    internal static class BackupFiles
    {
        public static readonly Dictionary<BackupDataType, string> Names = new Dictionary<BackupDataType, string>
        {
            { BackupDataType.Preferences, "Preferences" },
            { BackupDataType.Bookmarks, "Bookmarks" },
            { BackupDataType.Cookies, "Cookies" },
            { BackupDataType.History, "History" },
            { BackupDataType.LoginData, "Login Data" },
            { BackupDataType.WebData, "Web Data" }
        };
    }
}

namespace AbBrowser.Core.Service
{
    public class BackupService
    {
        private const string TimeStampFormat = "yyyyMMdd-HHmmss-fff";
        private readonly BackupEndpoint _endpoint;
        private readonly int _maxBackups;
        private readonly IAbLog _log;

        public BackupService(BackupEndpoint endpoint, int maxBackups, IAbLog log)
        {
            _endpoint = endpoint;
            _maxBackups = maxBackups;
            _log = log;
        }

        public BackupMetaData CreateBackup(List<IBrowser> browsers)
        {
            var timeStamp = DateTime.Now;
            var folder = Path.Combine(_endpoint.Folder, timeStamp.ToString(TimeStampFormat, CultureInfo.InvariantCulture));
            foreach (var browser in browsers)
            {
                var target = Directory.CreateDirectory(Path.Combine(folder, browser.GetBrowserType().ToString())).FullName;
                foreach (var file in BackupFiles.Names.Values)
                {
                    var source = Path.Combine(browser.GetProfilePath(), file);
                    if (File.Exists(source))
                    {
                        File.Copy(source, Path.Combine(target, file), true);
                    }
                }
            }
            _log?.Info($"Backup created in {folder}");

            foreach (var old in GetBackups().Skip(_maxBackups))
            {
                Directory.Delete(old.Path, true);
            }
            return new BackupMetaData(timeStamp, folder);
        }

        /// <summary>
        /// The backups, newest first.
        /// </summary>
        public List<BackupMetaData> GetBackups()
        {
            if (!Directory.Exists(_endpoint.Folder))
            {
                return new List<BackupMetaData>();
            }
            var backups = new List<BackupMetaData>();
            foreach (var folder in Directory.GetDirectories(_endpoint.Folder))
            {
                if (DateTime.TryParseExact(Path.GetFileName(folder), TimeStampFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var timeStamp))
                {
                    backups.Add(new BackupMetaData(timeStamp, folder));
                }
            }
            return backups.OrderByDescending(x => x.TimeStamp).ToList();
        }

        public RestoreResult RestoreBackup(BackupMetaData backup, List<RestoreDataRequest> requests)
        {
            var restored = new List<BackupDataType>();
            try
            {
                foreach (var request in requests)
                {
                    var source = Path.Combine(backup.Path, request.Browser.GetBrowserType().ToString());
                    Directory.CreateDirectory(request.Browser.GetProfilePath());
                    foreach (var dataType in request.DataTypes)
                    {
                        var file = BackupFiles.Names[dataType];
                        File.Copy(Path.Combine(source, file), Path.Combine(request.Browser.GetProfilePath(), file), true);
                        restored.Add(dataType);
                    }
                }
                return new RestoreResult(true, restored);
            }
            catch (IOException e)
            {
                _log?.Error("Backup could not be restored", e);
                return new RestoreResult(false, restored);
            }
        }
    }
}
