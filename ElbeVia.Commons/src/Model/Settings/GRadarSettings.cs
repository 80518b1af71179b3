/*
 * Typed access to the GRadar settings table. Each property getter reads one fixed key through
 * GRadarDatabase with a built-in default, and each setter saves that key back. This class holds
 * nothing besides the cache switch: every read goes either to the database or to the database's
 * own cache. As a result, two GRadarSettings over the same GRadarDatabase share cached values.
 */
using System;
using AbLog.Commons.Interfaces;

namespace ElbeVia.Commons.Model.Settings
{
    public class GRadarSettings
    {
        private readonly GRadarDatabase _gRadarDatabase;
        /// <summary>
        /// Passed on every call, so all reads through one instance consistently either use or
        /// bypass the cache.
        /// </summary>
        private readonly bool _cacheEnabled;
        /// <summary>
        /// Interval returned when the key is missing or its value is unreadable.
        /// </summary>
        private const int DefaultGoogleTracesInterval = 30;

        public GRadarSettings(GRadarDatabase gRadarDatabase, bool cacheEnabled = false)
        {
            // Caching is allowed only over a writable database; a read-only one throws
            // ArgumentException here. The single & evaluates both operands but gives the same
            // result as &&.
            if (!gRadarDatabase.IsWriteAccessAllowed() & cacheEnabled)
            {
                throw new ArgumentException("Cannot use cache when GRadarDatabase values cannot be changed.");
            }

            _gRadarDatabase = gRadarDatabase;
            _cacheEnabled = cacheEnabled;
        }

        /// <summary>
        /// Defaults to true when the key is absent; reads and writes use the same key name in the
        /// settings table.
        /// </summary>
        public bool BrowserMaskEnabled
        {
            get
            {
                return _gRadarDatabase.GetBooleanSetting(GRadarDatabase.SettingsTableName, "BrowserMaskEnabled", true, _cacheEnabled);
            }
            // On a read-only database this only logs a warning, and the value is not stored.
            set
            {
                _gRadarDatabase.SaveSetting(GRadarDatabase.SettingsTableName, "BrowserMaskEnabled", value, _cacheEnabled);
            }
        }

        /// <summary>
        /// Defaults to true when the key is absent.
        /// </summary>
        public bool BrowserMaskShowNotification
        {
            get
            {
                return _gRadarDatabase.GetBooleanSetting(GRadarDatabase.SettingsTableName, "BrowserMaskShowNotification", true, _cacheEnabled);
            }
            set
            {
                _gRadarDatabase.SaveSetting(GRadarDatabase.SettingsTableName, "BrowserMaskShowNotification",
                    value, _cacheEnabled);
            }
        }

        /// <summary>
        /// Defaults to false, so this notification stays off until true has been saved.
        /// </summary>
        public bool BrowserMaskShowActiveNotification
        {
            get
            {
                return _gRadarDatabase.GetBooleanSetting(GRadarDatabase.SettingsTableName, "BrowserMaskShowActiveNotification", false, _cacheEnabled);
            }
            set
            {
                _gRadarDatabase.SaveSetting(GRadarDatabase.SettingsTableName, "BrowserMaskShowActiveNotification",
                    value, _cacheEnabled);
            }
        }

        /// <summary>
        /// Defaults to true when the key is absent.
        /// </summary>
        public bool BrowserCheckEnabled
        {
            get
            {
                return _gRadarDatabase.GetBooleanSetting(GRadarDatabase.SettingsTableName, "BrowserCheckEnabled", true, _cacheEnabled);
            }
            set
            {
                _gRadarDatabase.SaveSetting(GRadarDatabase.SettingsTableName, "BrowserCheckEnabled", value, _cacheEnabled);
            }
        }

        /// <summary>
        /// Defaults to false, so optimisation stays manual until it is enabled.
        /// </summary>
        public bool BrowserCheckOptimizeAutomatically
        {
            get
            {
                return _gRadarDatabase.GetBooleanSetting(GRadarDatabase.SettingsTableName, "BrowserCheckOptimizeAutomatically", false, _cacheEnabled);
            }
            set
            {
                _gRadarDatabase.SaveSetting(GRadarDatabase.SettingsTableName, "BrowserCheckOptimizeAutomatically",
                    value, _cacheEnabled);
            }
        }

        /// <summary>
        /// Defaults to true when the key is absent.
        /// </summary>
        public bool BrowserCheckShowOptimizedNotification
        {
            get
            {
                return _gRadarDatabase.GetBooleanSetting(GRadarDatabase.SettingsTableName, "BrowserCheckShowOptimizedNotification", true, _cacheEnabled);
            }
            set
            {
                _gRadarDatabase.SaveSetting(GRadarDatabase.SettingsTableName, "BrowserCheckShowOptimizedNotification",
                    value, _cacheEnabled);
            }
        }

        /// <summary>
        /// Defaults to true when the key is absent.
        /// </summary>
        public bool GoogleTracesEnabled
        {
            get
            {
                return _gRadarDatabase.GetBooleanSetting(GRadarDatabase.SettingsTableName, "GoogleTracesEnabled", true, _cacheEnabled);
            }
            set
            {
                _gRadarDatabase.SaveSetting(GRadarDatabase.SettingsTableName, "GoogleTracesEnabled", value, _cacheEnabled);
            }
        }

        /// <summary>
        /// Defaults to true, so permission is asked unless false has been saved.
        /// </summary>
        public bool GoogleTracesAskForCleaningPermission
        {
            get
            {
                return _gRadarDatabase.GetBooleanSetting(GRadarDatabase.SettingsTableName, "GoogleTracesAskForCleaningPermission", true, _cacheEnabled);
            }
            set
            {
                _gRadarDatabase.SaveSetting(GRadarDatabase.SettingsTableName, "GoogleTracesAskForCleaningPermission",
                    value, _cacheEnabled);
            }
        }

        /// <summary>
        /// Defaults to true when the key is absent.
        /// </summary>
        public bool GoogleTracesShowCleaningNotification
        {
            get
            {
                return _gRadarDatabase.GetBooleanSetting(GRadarDatabase.SettingsTableName, "GoogleTracesShowCleaningNotification", true, _cacheEnabled);
            }
            set
            {
                _gRadarDatabase.SaveSetting(GRadarDatabase.SettingsTableName, "GoogleTracesShowCleaningNotification",
                    value, _cacheEnabled);
            }
        }

        /// <summary>
        /// A stored value that is neither an int nor a parseable string falls back to 30.
        /// </summary>
        public int GoogleTracesInterval
        {
            get
            {
                return _gRadarDatabase.GetIntegerSetting(GRadarDatabase.SettingsTableName, "GoogleTracesInterval", DefaultGoogleTracesInterval, _cacheEnabled);
            }
            set
            {
                _gRadarDatabase.SaveSetting(GRadarDatabase.SettingsTableName, "GoogleTracesInterval", 
                    value, _cacheEnabled);
            }
        }

        /// <summary>
        /// A missing or unreadable value yields 0.
        /// </summary>
        public int GoogleTracesPerformLastAction
        {
            get
            {
                return _gRadarDatabase.GetIntegerSetting(GRadarDatabase.SettingsTableName, "GoogleTracesPerformLastAction", 0, _cacheEnabled);
            }
            set
            {
                _gRadarDatabase.SaveSetting(GRadarDatabase.SettingsTableName, "GoogleTracesPerformLastAction",
                    value, _cacheEnabled);
            }
        }
    }
}
