/*
 * Drives a two-tab YouTube cookie view: a Bullet slides and resizes under the checked tab, and two
 * mark-all check boxes select or clear a cookie list each. Widths come from the tabs once loaded,
 * Checked events route each tab's index through Animate to ViewHelper, and OnMarkAllChanged picks
 * the list by sender.
 */
using ElbeVia.Helper;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ElbeVia.View.Views
{
    /// <summary>
    /// Interaction logic for YouTubeCookiesView.xaml
    /// </summary>
    public partial class YouTubeCookiesView : UserControl
    {
        private int _currentIndex = 0;
        /// <summary>
        /// One entry per tab, its ActualWidth plus right margin, e.g. 100 + 10 = 110; read on
        /// Loaded, after layout has sized the tabs.
        /// </summary>
        private double[] _widths;

        public YouTubeCookiesView()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            this.Loaded += OnLoaded;
            YouTube_Cookies.Checked += TriggerFirst;
            Cookie_Manager.Checked += TriggerSecond;
        }

        private void InitWidthArray()
        {
            _widths = new double[2];
            _widths[0] = YouTube_Cookies.ActualWidth + YouTube_Cookies.Margin.Right;
            _widths[1] = Cookie_Manager.ActualWidth + Cookie_Manager.Margin.Right;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Bullet.Width = YouTube_Cookies.ActualWidth;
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
            // Skipped when the tab is already current or the sender is null; otherwise
            // _currentIndex is set only after both animations start.
            if (_currentIndex == index || element == null) return;
            ViewHelper.AnimateX(Bullet, _widths, ref _currentIndex, index);
            ViewHelper.AnimateWidth(Bullet, element.ActualWidth >= 0d ? element.ActualWidth : 0d);
            _currentIndex = index;
        }
    

        /// <summary>
        /// A mark-all box selects every item of the list beside it, or none.
        /// </summary>
        private void OnMarkAllChanged(object sender, RoutedEventArgs e)
        {
            // Only UnprotectedCookiesMarkAll maps to the unprotected list; every other sender
            // picks the protected one.
            var listBox = sender == UnprotectedCookiesMarkAll ? UnprotectedCookiesListBox : ProtectedCookiesListBox;
            // Only a true IsChecked selects; false or null clears. ListBox.SelectAll throws when
            // SelectionMode is Single, so both lists must allow multiple selection.
            if (((CheckBox)sender).IsChecked == true)
                listBox.SelectAll();
            else
                listBox.UnselectAll();
        }
    }
}
