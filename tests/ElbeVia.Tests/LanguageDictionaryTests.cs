/*
 * Checks that every resource key the program's XAML and C# code ask for is defined by some x:Key
 * in its XAML files. Source files are found under the solution folder, which is located by walking
 * up from the test output folder. Requested keys come from DynamicResource markup, string literals
 * in lookup calls, and keys built at runtime from fixed screen names and suggestion data.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AntiBrowserSpyLibrary.Manager.Static;
using Xunit;

namespace ElbeVia.Tests
{
    /// <summary>
    /// A key that no dictionary holds shows blank without an error, so every key that the program's
    /// markup and code ask for must be in its language dictionary or App.xaml.
    /// </summary>
    public class LanguageDictionaryTests
    {
        private static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);

        /// <summary>
        /// Recurses upward one parent folder at a time and stops only at a folder that holds
        /// ElbeVia.sln.
        /// </summary>
        private static string FindRoot(string folder) =>
            File.Exists(Path.Combine(folder, "ElbeVia.sln")) ? folder : FindRoot(Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar)));

        /// <summary>
        /// Searches the src folders of both projects recursively and returns capture group 1 of
        /// every match, keeping duplicates.
        /// </summary>
        private static string[] Matches(string searchPattern, string pattern) =>
            new[] { "ElbeVia", "ElbeVia.Commons" }
                .SelectMany(part => Directory.GetFiles(Path.Combine(Root, part, "src"), searchPattern, SearchOption.AllDirectories))
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), pattern).Cast<Match>().Select(x => x.Groups[1].Value))
                .ToArray();

        [Fact]
        public void EveryKeyTheProgramAsksForIsDefined()
        {
            var defined = Matches("*.xaml", "x:Key=\"([^\"]+)\"");
            // In C#, the capture runs from a call's opening parenthesis to the next semicolon, and
            // each quoted literal in it that starts with a capital letter counts as a key. The
            // lookahead skips a literal followed by ']', as in an indexer. For example,
            // GetTranslation("ElbeVia.Foo") yields ElbeVia.Foo.
            var asked = Matches("*.xaml", @"DynamicResource ([\w.]+)")
                .Concat(Matches("*.cs", @"(?:GetTranslation|FindResource|SetResourceReference)(\([^;]*)")
                    .SelectMany(call => Regex.Matches(call, @"""([A-Z][\w.]*)""(?!\])").Cast<Match>().Select(x => x.Groups[1].Value)))
                .Concat(new[] { "TrackingCookies", "YouTubeCookies" }.SelectMany(screen =>
                    new[] { "FoundNoCookies", "FoundCookie1", "FoundCookie2", "FoundCookies1", "FoundCookies2" }.Select(text => $"ElbeVia.{screen}.{text}")))
                .Concat(SuggestionManager.BaseSettings.SelectMany(x => new[] { x.Title, x.Description, x.LongDescription }).Select(x => "ElbeVia.Setting." + x))
                .Concat(SuggestionManager.BaseCleanings.SelectMany(x => new[] { x.Title, x.Description, x.LongDescription }).Select(x => "ElbeVia.Cleaning." + x))
                .Concat(new[] { "ElbeVia.Browser.GoogleChrome" });

            // On failure, Assert.Empty reports the leftover keys, which are the missing ones.
            Assert.Empty(asked.Distinct().Except(defined));
        }
    }
}
