// Plain stand-in for the maker's language library (AbLanguage): a translation is the text that the
// application resources hold under the key, or else the key itself.
using System;
using System.Globalization;
using System.Windows;
using AbLanguage.Model;

namespace AbLanguage
{
    public class Language
    {
        public event Action<LanguageMeta> LanguageChanged;

        /// <summary>
        /// The stand-in follows the user interface language of the machine and never changes it,
        /// so LanguageChanged is not raised.
        /// </summary>
        public bool IsGermanSelected => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de";

        public string GetTranslation(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }
    }
}

namespace AbLanguage.Model
{
    public class LanguageMeta
    {
    }
}
