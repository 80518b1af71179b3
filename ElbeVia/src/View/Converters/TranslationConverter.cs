using System;
using System.Globalization;
using System.Windows.Data;
using AbDefault;

namespace ElbeVia.View.Converters
{
    /// <summary>
    /// Shows the text of a language key, such as the title key of a setting or cleaning.
    /// </summary>
    public class TranslationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return AbstractApplication.Language.GetTranslation(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
