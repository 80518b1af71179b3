/*
 * Hosts a view that only loads its markup, with no design-mode check or event wiring.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElbeVia.View.Views
{
    /// <summary>
    /// Interaction logic for ToggleButtonTestView.xaml
    /// </summary>
    public partial class ToggleButtonTestView : UserControl
    {
        public ToggleButtonTestView()
        {
            InitializeComponent();
        }
    }
}
