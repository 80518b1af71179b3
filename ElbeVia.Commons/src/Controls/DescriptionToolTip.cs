using System.Windows;
using System.Windows.Controls;

namespace ElbeVia.Commons.Controls
{
    /// <summary>
    /// A help text that stays hidden until a help button toggles it.
    /// </summary>
    public class DescriptionToolTip : ContentControl
    {
        public DescriptionToolTip()
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
