// Stand-in for the maker's engine (AntiBrowserSpyLibrary): the small helpers that the program calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace AntiBrowserSpyLibrary.Utils
{
    public static class HelpProvider
    {
        public static bool IsDesign => LicenseManager.UsageMode == LicenseUsageMode.Designtime;

        public static bool IsWindows8OrHigher()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 2);
        }
    }

    public static class ListHelper
    {
        /// <summary>
        /// Makes target hold the items of source, changing it in place so that bindings stay.
        /// </summary>
        public static void UpdateList<T>(ObservableCollection<T> target, List<T> source)
        {
            foreach (var item in target.Where(x => !source.Contains(x)).ToList())
            {
                target.Remove(item);
            }
            foreach (var item in source.Where(x => !target.Contains(x)))
            {
                target.Add(item);
            }
        }
    }
}
