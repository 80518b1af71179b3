/*
 * Turns an integer cookie count into a horizontal StackPanel of TextBlocks for display. The text
 * pieces are translations looked up as application resources, and for counts above zero a bold
 * count sits between two of them. The converter parameter picks either the "TrackingCookies" or
 * the "YouTubeCookies" key family. Only one-way conversion is supported, and converting back
 * throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace ElbeVia.View.Converters
{
    [ValueConversion(typeof( int), typeof(RichTextBox))]
    public class CookiesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a boxed int; null or any other type makes this unboxing cast
            // throw.
            var count = (int) value;
            // Any parameter other than Google selects the YouTube resource keys.
            var screen = (CookieConverterType) parameter == CookieConverterType.Google
                ? "TrackingCookies"
                : "YouTubeCookies";

            var sp = new StackPanel
            {
                Orientation = Orientation.Horizontal
            };

            // Zero uses one key only, 1 uses the singular "FoundCookie1/2" keys, and every other
            // count uses the plural keys, negative counts included. For example, 3 with Google
            // gives "ElbeVia.TrackingCookies.FoundCookies1", then "3", then
            // "ElbeVia.TrackingCookies.FoundCookies2".
            if (count == 0)
            {
                AddTranslation(sp, $"ElbeVia.{screen}.FoundNoCookies");
            }
            else if (count == 1)
            {
                AddTranslation(sp, $"ElbeVia.{screen}.FoundCookie1");
                // The count is formatted with the invariant culture, so it does not depend on the
                // UI culture.
                var tb = new TextBlock() {Text = count.ToString(CultureInfo.InvariantCulture)};
                // Style and font are resource references, so the count follows later changes to
                // those resources.
                tb.SetResourceReference(FrameworkElement.StyleProperty, "TextBlock.Normal");
                tb.SetResourceReference(TextElement.FontFamilyProperty, "Font.Bold");
                sp.Children.Add(tb);
                AddTranslation(sp, $"ElbeVia.{screen}.FoundCookie2");
            }
            else 
            {
                AddTranslation(sp, $"ElbeVia.{screen}.FoundCookies1");
                var tb = new TextBlock() {Text = count.ToString(CultureInfo.InvariantCulture)};
                tb.SetResourceReference(FrameworkElement.StyleProperty, "TextBlock.Normal");
                tb.SetResourceReference(TextElement.FontFamilyProperty, "Font.Bold");
                sp.Children.Add(tb);
                AddTranslation(sp, $"ElbeVia.{screen}.FoundCookies2");
            }

            return sp;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// A blank key adds nothing. Otherwise Text is bound by resource reference to the key, so
        /// the shown text follows a later change of that resource.
        /// </summary>
        private static void AddTranslation(StackPanel sp, string translationKey)
        {
            if (string.IsNullOrWhiteSpace(translationKey))
                return;

            var tb = new TextBlock();
            tb.SetResourceReference(FrameworkElement.StyleProperty, "CookieTextBlock");
            tb.SetResourceReference(TextBlock.TextProperty, translationKey);
            sp.Children.Add(tb);
        }

    }
}
