/*
 * Code-behind for the radar view; besides loading its markup it only restores the Google traces
 * interval box when that box loses focus.
 */
using ElbeVia.ViewModel.ViewModels;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ElbeVia.View.Views
{
    /// <summary>
    /// Interaction logic for GRadarView.xaml
    /// </summary>
    public partial class GRadarView : UserControl
    {
        public GRadarView()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this)) return;
        }

        private void GoogleTracesIntervalTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb == null) return;
            // Text that is not a whole int, such as "12a", is replaced with the view model's
            // current interval; "15" is left as typed.
            if (!Int32.TryParse(tb.Text, out _))
            {
                tb.Text = (tb.DataContext as ElbeViaBaseViewModel).GRadarViewModel.GoogleTracesInterval.ToString();
            }
        }
    }
}
