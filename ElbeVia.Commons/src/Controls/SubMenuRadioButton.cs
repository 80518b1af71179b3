using System.Windows.Controls;

namespace ElbeVia.Commons.Controls
{
    /// <summary>
    /// A tab of a screen's sub-menu.
    /// </summary>
    public class SubMenuRadioButton : RadioButton
    {
    }
}
