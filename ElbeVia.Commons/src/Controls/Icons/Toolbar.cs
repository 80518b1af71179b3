using System.Windows.Controls;

namespace ElbeVia.Commons.Controls.Icons
{
    /// <summary>
    /// The Toolbar icon: a blank placeholder until the artwork is added.
    /// </summary>
    public class Toolbar : UserControl
    {
        public Toolbar()
        {
            Width = 24;
            Height = 24;
        }
    }
}
