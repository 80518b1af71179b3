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

        public LanguageMeta SelectedLanguage { get; private set; }

        public bool IsGermanSelected => SelectedLanguage.Code == "de";

        public Language()
        {
            SelectedLanguage = new LanguageMeta(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
        }

        public string GetTranslation(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }

        public void SelectLanguage(string code)
        {
            SelectedLanguage = new LanguageMeta(code);
            LanguageChanged?.Invoke(SelectedLanguage);
        }
    }
}

namespace AbLanguage.Model
{
    public class LanguageMeta
    {
        public string Code { get; }

        public LanguageMeta(string code)
        {
            Code = code;
        }
    }
}
