using System.Windows.Controls;

namespace ElbeVia.Commons.Controls.Icons
{
    /// <summary>
    /// The Earth icon: a blank placeholder until the artwork is added.
    /// </summary>
    public class Earth : UserControl
    {
        public Earth()
        {
            Width = 24;
            Height = 24;
        }
    }
}
