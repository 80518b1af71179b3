/*
 * Code-behind for a settings screen with three toggle tabs and a Bullet element that slides under
 * the checked tab. On load the bullet takes the first tab's width, and the widths of the first two
 * tabs are recorded. Each tab's Checked handler passes its index to Animate, which moves the
 * bullet through ViewHelper.AnimateX and resizes it to the checked tab. In design mode no handlers
 * are attached.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ElbeVia.Helper;
using ElbeVia.ViewModel.ViewModels;

namespace ElbeVia.View.Views
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : UserControl
    {
        #region private fields

        /// <summary>
        /// Index of the tab the bullet is under. It starts at 0, matching the bullet's first place
        /// under General_Settings.
        /// </summary>
        private int _currentIndex = 0;
        private double[] _widths;

        #endregion

        public SettingsView()
        {
            InitializeComponent();

            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            Loaded += OnLoaded;

            General_Settings.Checked += TriggerFirst;
            Security_Preferences.Checked += TriggerSecond;
            Cleaning_Options.Checked += TriggerThird;
        }

        #region private methods

        /// <summary>
        /// Stores each of the first two tabs' width plus its right margin; AnimateX receives this
        /// array together with the old and new index.
        /// </summary>
        private void InitWidthArray()
        {
            _widths = new double[2];

            _widths[0] = General_Settings.ActualWidth + General_Settings.Margin.Right;
            _widths[1] = Security_Preferences.ActualWidth + Security_Preferences.Margin.Right;
          }

        #region event handler

        /// <summary>
        /// Runs after layout, so ActualWidth holds measured values. It must run before any animated
        /// tab switch, because Animate hands _widths to AnimateX.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Bullet.Width = General_Settings.ActualWidth;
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

        private void TriggerThird(object sender, RoutedEventArgs e)
        {
            Animate(sender as FrameworkElement, 2);
        }

        private void Animate(FrameworkElement element, int index)
        {
            // Checking the tab already under the bullet, or a sender that is not a
            // FrameworkElement, changes nothing.
            if (_currentIndex == index || element == null)
                return;

            // _currentIndex is passed by reference, so AnimateX may read or change it; it is set
            // to index afterwards in either case.
            ViewHelper.AnimateX(Bullet, _widths, ref _currentIndex, index);
            ViewHelper.AnimateWidth(Bullet, element.ActualWidth >= 0.0 ? element.ActualWidth : 0.0);

            _currentIndex = index;
        }
        #endregion
        #endregion
  }
}
