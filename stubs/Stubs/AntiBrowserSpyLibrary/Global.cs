// Plain stand-in for the maker's engine (AntiBrowserSpyLibrary): the machine-wide GRadar switches,
// held in memory, and the timer that polls them.
using System.Collections.Generic;
using System.Timers;

namespace AntiBrowserSpyLibrary.Setting.Global
{
    public enum GlobalSettingType
    {
        GRadar,
        GRadarAutostart
    }

    public class GlobalSetting
    {
        private static readonly Dictionary<GlobalSettingType, bool> Values = new Dictionary<GlobalSettingType, bool>();

        public GlobalSettingType Type { get; }

        public GlobalSetting(GlobalSettingType type)
        {
            Type = type;
        }

        public bool GetValue()
        {
            lock (Values)
            {
                return Values.TryGetValue(Type, out var value) && value;
            }
        }

        public bool SetValue(bool value)
        {
            lock (Values)
            {
                Values[Type] = value;
            }
            return true;
        }
    }

    public static class GRadarSetting
    {
        public static Timer GRTimer { get; } = new Timer(1000);
    }
}
