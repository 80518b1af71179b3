// Stand-in for the maker's application base library (AbDefault): the WPF application that holds
// the log, the language and the application information for every part of the program.
using System.Windows;
using AbCommons.Models;
using AbLanguage;
using AbLog.Commons.Interfaces;

namespace AbDefault
{
    public abstract class AbstractApplication : Application
    {
        public static IAbLog Log { get; protected set; }
        public static Language Language { get; protected set; }
        public static AppInformation AppInformation { get; protected set; }
    }
}
