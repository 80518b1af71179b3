using System.Windows.Controls;

namespace ElbeVia.Commons.Controls.Icons
{
    /// <summary>
    /// The Cookies icon: a blank placeholder until the artwork is added.
    /// </summary>
    public class Cookies : UserControl
    {
        public Cookies()
        {
            Width = 24;
            Height = 24;
        }
    }
}
