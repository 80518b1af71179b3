using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ElbeVia.View.Converters
{
    /// <summary>
    /// Compares a selected view name with the parameter: to Visible/Collapsed for a visibility,
    /// to true/false for a tab. A tab that is checked selects its view name.
    /// </summary>
    public class SelectedViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var selected = Equals(value?.ToString(), parameter?.ToString());
            if (targetType == typeof(Visibility))
            {
                return selected ? Visibility.Visible : Visibility.Collapsed;
            }
            return selected;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? parameter : Binding.DoNothing;
        }
    }
}
