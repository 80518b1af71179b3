/*
 * Reads and writes key/value settings in a SQLite file named gradar.db under the given folder.
 * When that file is absent, it first copies the application's Assets/Database default. Every query
 * opens a fresh connection, so no connection stays open between calls. GetSetting and SaveSetting
 * run under one lock and can go through an in-memory Hashtable. The typed getters convert the raw
 * stored object and fall back to the caller's default when the key is missing or unreadable.
 * Writes through SaveSetting are refused unless the instance was created with write access.
 */
using System;
using System.Collections;

using AbCommons.Helper;
using AbCommons.Models;
using AbLog.Commons.Interfaces;
using AntiBrowserSpyLibrary.Utils;

using System.Data.SQLite;
using ZetaLongPaths;

namespace ElbeVia.Commons.Model.Settings
{
    public class GRadarDatabase
    {
        public static readonly string DatabaseFileName = "gradar.db";
        public const string SettingsTableName = "settings";
        public const string GoogleTracesSettingsTableName = "traceSettings";

        private readonly bool _writeAccess;
        private readonly IAbLog _log;
        private readonly string _filePath;
        /// <summary>
        /// Version read from the meta table at construction; 1 is the only known value, and 0 means
        /// it could not be read.
        /// </summary>
        private readonly int _dbVersion;

        public GRadarSettings GRadarSettings { get; private set; }
        
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Raw values keyed by xPath and guarded by _syncRoot; the cache is never cleared, so
        /// entries live as long as this instance.
        /// </summary>
        private Hashtable _cache = new Hashtable();

        public GRadarDatabase(AppInformation appInformation, IAbLog log, string filePath, bool writeAccess = false)
        {
            _log = log;
            _writeAccess = writeAccess;
            
            _filePath = ZlpPathHelper.Combine(filePath, DatabaseFileName);
            
            // The bundled default is copied only when the target file is missing, so an existing
            // database is never replaced here.
            if (!ZlpIOHelper.FileExists(_filePath))
            {
                _log?.Info("Database missing. Using default.");

                var path = ZlpPathHelper.Combine(ApplicationPathHelper.GetApplicationPath(), "Assets", "Database", DatabaseFileName);
                if (ZlpIOHelper.FileExists(path))
                {
                    ZlpIOHelper.CopyFile(path, _filePath, true);
                }
                else
                {
                    // Construction fails when neither the target file nor the bundled default
                    // exists.
                    throw new System.IO.FileNotFoundException("Default database is missing.", path);
                }
            }

            _dbVersion = CheckVersion();
            // A bad version is only logged; construction still completes and the instance stays
            // usable.
            switch (_dbVersion)
            {
                case 0:
                    _log?.Error("Could not retrieve GRadar database version.");
                    break;
                case 1:
                    break;
                default:
                    _log?.Error("Unknown GRadar database version found.");
                    break;
            }
        }

        public bool IsWriteAccessAllowed()
        {
            return _writeAccess;
        }

        private int CheckVersion()
        {
            int version = 0;

            using (var cnn = GetGRadarConnection())
            {
                // Any error opening the file or reading meta, such as a missing meta table, is
                // logged and leaves version at 0.
                try
                {
                    var helper = new SqLiteHelper(cnn);
                    helper.Open();

                    using (var cmd = new SQLiteCommand("SELECT key, value FROM meta", cnn))
                    {
                        using (var r = SqLiteHelper.ExecuteReader(cmd))
                        {
                            while (r.Read())
                            {
                                // Reading stops at the first "version" row whose value parses. A
                                // "version" row that fails to parse sets version back to 0, and
                                // reading continues.
                                if (r.GetString(0).Equals("version") && int.TryParse(r.GetString(1), out version))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _log?.Error(e);
                }
            }


            return version;
        }

        public bool GetBooleanSetting(string table, string xPath, bool defaultValue, bool cacheEnabled = false)
        {
            var result = GetSetting(table, xPath, cacheEnabled);

            if (result != null)
            {
                string value = result.ToString();
                // Stored 1, "1", "TRUE" and "true" all yield true, while 0, "yes" or any other
                // non-null value yields false. Only a missing row or a null value yields
                // defaultValue.
                return "1".Equals(value) || "true".Equals(value, StringComparison.OrdinalIgnoreCase);
            }

            return defaultValue;
        }

        public int GetIntegerSetting(string table, string xPath, int defaultValue, bool cacheEnabled = false)
        {
            var result = GetSetting(table, xPath, cacheEnabled);

            if (result != null)
            {
                // An exact int is returned as is. Anything else is cast to string and parsed, and
                // a failed cast or parse is logged before the default is returned.
                if (result.GetType() == typeof(int))
                {
                    return (int) result;
                }

                try
                {
                    return int.Parse((string)result);
                }
                catch (System.Exception e)
                {
                    _log?.Error(e);
                }
            }

            return defaultValue;
        }

        public object GetSetting(string table, string xPath, bool cacheEnabled = false)
        {
            lock (_syncRoot)
            {
                // Keys are the xPath alone, so the table argument plays no part in a cache hit. A
                // null result is cached too, so a missing key is not queried again until a save
                // overwrites that entry.
                if (cacheEnabled)
                {
                    // Load from Cache
                    if (!_cache.ContainsKey(xPath))
                    {
                        // Not found in Cache, retrieve from DB
                        var result = GetSettingFromDB(table, xPath);

                        // Store in Cache
                        _cache[xPath] = result;
                    }

                    return _cache[xPath];
                }

                return GetSettingFromDB(table, xPath);
            }
        }

        public object GetSettingFromDB(string table, string xPath)
        {
            using (var cnn = GetGRadarConnection())
            {
                // Only a TimeoutException is caught at this level; any other failure while opening
                // reaches the caller.
                try
                {
                    var helper = new SqLiteHelper(cnn);
                    helper.Open();

                    // A table name cannot be a parameter, so it is quoted with QuoteIdentifier,
                    // while the key is bound as @key.
                    using (var cmd = new SQLiteCommand("SELECT value FROM " + QuoteIdentifier(table) + " WHERE key = @key;", cnn))
                    {
                        // Query errors are logged and turn into a null result, which the typed
                        // getters treat as missing.
                        try
                        {
                            cmd.Parameters.AddWithValue("@key", xPath);

                            using (var r = SqLiteHelper.ExecuteReader(cmd))
                            {
                                // Only the first matching row is read; with no row, the method
                                // falls through to return null.
                                if (r.HasRows)
                                {
                                    if (r.Read())
                                    {
                                        return r.GetValue(0);
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            _log?.Error(e);
                        }
                    }
                }
                catch (System.TimeoutException e)
                {
                    _log?.Error(e);
                }
            }

            return null;
        }

        public void SaveSetting(string table, string xPath, object value, bool cacheEnabled = false)
        {
            if (! _writeAccess)
            {
                _log?.Warn("Trying to write into GRadarSettings while on read-only mode");
                return;
            }

            lock (_syncRoot)
            {
                // A cached entry is overwritten only if it already exists; a key not yet read is
                // fetched from the database on its next cached read.
                if (cacheEnabled)
                {
                    if (_cache.ContainsKey(xPath))
                    {
                        _cache[xPath] = value;
                    }
                }

                // The database write happens inside the same lock as the cache update, so a cached
                // read on another thread cannot fetch the old row in between.
                SaveSettingToDB(table, xPath, value);
            }
        }

        public void SaveSettingToDB(string table, string xPath, object value)
        {
            using (var cnn = GetGRadarConnection())
            {
                // Only a TimeoutException is caught; any other failure, including the write
                // itself, propagates to the caller.
                try
                {
                    var helper = new SqLiteHelper(cnn);
                    helper.Open();

                    // REPLACE INTO inserts the row, or deletes and reinserts a row that clashes on
                    // a unique constraint, so the last write wins.
                    using (var cmd = new SQLiteCommand("REPLACE INTO " + QuoteIdentifier(table) + " (key, value)" +
                                                       " VALUES (@key, @value)", cnn))
                    {
                        cmd.Parameters.AddWithValue("@key", xPath);
                        cmd.Parameters.AddWithValue("@value", value);

                        cmd.ExecuteNonQuery();
                    }
                }
                catch (System.TimeoutException e)
                {
                    _log?.Error(e);
                }
            }
        }

        private static string QuoteIdentifier(string name)
        {
            // Wraps the name in double quotes and doubles any quotes inside it: settings becomes
            // "settings", a"b becomes "a""b", and null becomes "".
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        private SQLiteConnection GetGRadarConnection()
        {
            // Creates a new connection on every call, which each caller disposes in its using
            // block; DefaultTimeout 10000 applies to its commands.
            return new SQLiteConnection(
                "Data Source = " + _filePath + "; Version = 3;")
                { DefaultTimeout = 10000 };
        }
    }
}
