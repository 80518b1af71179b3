using System.Windows.Controls;

namespace ElbeVia.Commons.Controls.Icons
{
    /// <summary>
    /// The Chrome icon: a blank placeholder until the artwork is added.
    /// </summary>
    public class Chrome : UserControl
    {
        public Chrome()
        {
            Width = 24;
            Height = 24;
        }
    }
}
