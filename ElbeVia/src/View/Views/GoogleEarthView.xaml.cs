using System.Windows;
using System.Windows.Controls;

namespace ElbeVia.View.Views
{
    /// <summary>
    /// Interaction logic for GoogleEarthView.xaml
    /// </summary>
    public partial class GoogleEarthView : UserControl
    {
        /// <summary>
        /// Code-behind only; the content is defined in the XAML.
        /// </summary>
        public GoogleEarthView()
        {
            InitializeComponent();
        }
    }
}
