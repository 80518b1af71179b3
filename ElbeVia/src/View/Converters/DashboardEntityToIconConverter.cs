/*
 * Maps a DashboardEntity to a new icon control, or to null when the value is not a DashboardEntity
 * or no icon applies. The checks run in a fixed order: Chrome browser, then Google type, then the
 * two cookie cleaning types, and the first match wins. Only one-way conversion is supported.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using AntiBrowserSpyLibrary.Utils;
using ElbeVia.Commons.Controls.Icons;
using ElbeVia.Model;

namespace ElbeVia.View.Converters
{
    [ValueConversion(typeof(DashboardEntity), typeof(UserControl))]
    public class DashboardEntityToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            if (!(value is DashboardEntity dashboardEntity))
                return null;

            // The browser type is tested first, so a Chrome entity gets the Chrome icon whatever
            // its Google or cleaning type is.
            if (dashboardEntity.BrowserType == BrowserType.GoogleChrome)
                return new Chrome();

            // A GoogleType other than the two handled cases falls through the switch and on to the
            // cookie check.
            if (dashboardEntity.GoogleType != GoogleType.None)
            {
                switch (dashboardEntity.GoogleType)
                {
                    case GoogleType.Google:
                        return new Earth();
                    case GoogleType.GoogleToolbar:
                        return new Toolbar();
                }
            }

            if(dashboardEntity.BrowserCleaningType == BrowserCleaningType.GoogleCookies || dashboardEntity.BrowserCleaningType == BrowserCleaningType.YouTubeCookies)
                return new Cookies();

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
