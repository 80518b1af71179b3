// Stand-in for the maker's process library (AbProcessManager): ends the processes of a known program.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using AbLog.Commons.Interfaces;

namespace AbProcessManager
{
    public enum KnownProcess
    {
        Chrome,
        Firefox,
        IE,
        Edge,
        Opera,
        Maxthon,
        SeaMonkey
    }

    public static class ProcessChecker
    {
        private static readonly Dictionary<KnownProcess, string> ProcessNames = new Dictionary<KnownProcess, string>
        {
            { KnownProcess.Chrome, "chrome" },
            { KnownProcess.Firefox, "firefox" },
            { KnownProcess.IE, "iexplore" },
            { KnownProcess.Edge, "msedge" },
            { KnownProcess.Opera, "opera" },
            { KnownProcess.Maxthon, "maxthon" },
            { KnownProcess.SeaMonkey, "seamonkey" }
        };

        /// <summary>
        /// Ends every running process of the program; true when none was left running.
        /// </summary>
        public static bool ExitProcess(KnownProcess knownProcess, IAbLog log)
        {
            var allEnded = true;
            foreach (var process in Process.GetProcessesByName(ProcessNames[knownProcess]))
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
                catch (Exception e)
                {
                    log?.Error($"Could not end {process.ProcessName}", e);
                    allEnded = false;
                }
            }
            return allEnded;
        }
    }
}
