/*
 * Slides and resizes a Bullet element between two radio-button tabs. Tab widths are measured once
 * the control has loaded, and each tab's Checked event passes its index to Animate, which hands
 * the stored widths and current index to ViewHelper and then records the new index.
 */
using ElbeVia.Helper;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ElbeVia.View.Views
{
    /// <summary>
    /// Interaction logic for GoogleAndMeView.xaml
    /// </summary>
    public partial class GoogleAndMeView : UserControl
    {
        private int _currentIndex = 0;
        /// <summary>
        /// Each entry is a tab's ActualWidth plus its right margin, e.g. 80 + 10 = 90; filled on
        /// Loaded because ActualWidth is 0 before layout.
        /// </summary>
        private double[] _widths;

        public GoogleAndMeView()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            this.Loaded += OnLoaded;
            Street_View.Checked += TriggerFirst;
            Google_Search.Checked += TriggerSecond;
        }

        private void InitWidthArray()
        {
            _widths = new double[2];
            _widths[0] = Street_View.ActualWidth + Street_View.Margin.Right;
            _widths[1] = Google_Search.ActualWidth + Google_Search.Margin.Right;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            InitWidthArray();
            Bullet.Width = Street_View.ActualWidth;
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
            // Checking the tab already marked, or a sender that is not a FrameworkElement, changes
            // nothing.
            if (_currentIndex == index || element == null) return;
            ViewHelper.AnimateX(Bullet, _widths, ref _currentIndex, index);
            ViewHelper.AnimateWidth(Bullet, element.ActualWidth >= 0d ? element.ActualWidth : 0d);
            _currentIndex = index;
        }
    }
}
