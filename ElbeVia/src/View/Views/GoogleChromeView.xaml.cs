/*
 * Moves a Bullet element under whichever of two radio-button tabs is checked. On Loaded the Bullet
 * takes the first tab's width and both tab widths are measured; afterwards each Checked event
 * sends the tab's index through Animate to ViewHelper, which receives the widths and the index
 * being left.
 */
using ElbeVia.Helper;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ElbeVia.View.Views
{
    /// <summary>
    /// Interaction logic for GoogleChromeView.xaml
    /// </summary>
    public partial class GoogleChromeView : UserControl
    {
        private int _currentIndex = 0;
        /// <summary>
        /// Per tab, ActualWidth plus right margin, e.g. 120 + 8 = 128; only valid after layout,
        /// hence measured on Loaded.
        /// </summary>
        private double[] _widths;

        public GoogleChromeView()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            this.Loaded += OnLoaded;
            Radio_Setting.Checked += TriggerFirst;
            Radio_Cleaning.Checked += TriggerSecond;
        }

        private void InitWidthArray()
        {
            _widths = new double[2];
            _widths[0] = Radio_Setting.ActualWidth + Radio_Setting.Margin.Right;
            _widths[1] = Radio_Cleaning.ActualWidth + Radio_Cleaning.Margin.Right;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // _currentIndex starts at 0, so the Bullet starts sized to the first tab.
            Bullet.Width = Radio_Setting.ActualWidth;
            InitWidthArray();
        }

        private void TriggerFirst(object sender, RoutedEventArgs e)
        {
            Animate(sender as FrameworkElement, 0);
        }

        private void TriggerSecond(object sender, RoutedEventArgs e)
        {
            Animate(sender as FrameworkElement, 1);
        }

        private void Animate(FrameworkElement element, int index)
        {
            // Same index or a null sender means no animation; otherwise the new index is stored
            // only after both helper calls.
            if (_currentIndex == index || element == null) return;
            ViewHelper.AnimateX(Bullet, _widths, ref _currentIndex, index);
            ViewHelper.AnimateWidth(Bullet, element.ActualWidth >= 0d ? element.ActualWidth : 0d);
            _currentIndex = index;
        }
    }
}
