// Plain stand-in for the maker's engine (AntiBrowserSpyLibrary): its storage file, which the stand-in does not keep.
using System;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Storage
{
    public static class StorageEndpoint
    {
        public static readonly string StorageFileName = "storage.db";
    }

    public static class StorageHelper
    {
        /// <summary>
        /// The stand-in records no backups of its own.
        /// </summary>
        public static DateTime? GetLastBackupDate(BrowserType browserType)
        {
            return null;
        }
    }
}
