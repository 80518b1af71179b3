/*
 * Dialog window that carries a setting view model and a cleaning view model as dependency
 * properties, so its XAML can bind to either. Opening it turns on the main window's blur, and
 * closing it by any route turns the blur off again. The close button reports success through
 * DialogResult, which requires the dialog to be shown with ShowDialog.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ElbeVia.ViewModel.ViewModels;

namespace ElbeVia.View.Dialogs
{
    public partial class AlignCleaningSuggestionDialog
    {
        /// <summary>
        /// It is registered without metadata, so its default value is null and no change callback
        /// runs.
        /// </summary>
        public static readonly DependencyProperty BaseSettingProperty =
            DependencyProperty.Register(
                nameof(BaseSetting),
                typeof(BaseSettingViewModel),
                typeof(AlignCleaningSuggestionDialog)
            );

        [Category(nameof(AlignCleaningSuggestionDialog))]
        [Browsable(true)]
        public BaseSettingViewModel BaseSetting
        {
            get => (BaseSettingViewModel)GetValue(BaseSettingProperty);
            set => SetValue(BaseSettingProperty, value);
        }

        /// <summary>
        /// Like BaseSettingProperty, this has a null default and no callback. The caller sets it
        /// before or after construction to feed the bindings.
        /// </summary>
        public static readonly DependencyProperty BaseCleaningProperty =
          DependencyProperty.Register(
              nameof(BaseCleaning),
              typeof(BaseCleaningViewModel),
              typeof(AlignCleaningSuggestionDialog)
          );

        [Category(nameof(AlignCleaningSuggestionDialog))]
        [Browsable(true)]
        public BaseCleaningViewModel BaseCleaning
        {
            get => (BaseCleaningViewModel)GetValue(BaseCleaningProperty);
            set => SetValue(BaseCleaningProperty, value);
        }

        public AlignCleaningSuggestionDialog()
        {
            InitializeComponent();

            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowBlurEffect = true;
        }

        private void CloseDialog(object sender, RoutedEventArgs e)
        {
            // WPF throws InvalidOperationException when DialogResult is set on a window that was
            // not opened with ShowDialog.
            DialogResult = true;
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // OnClosed runs on every close path, including the title-bar button, so the blur set
            // in the constructor is cleared each time.
            App.ElbeViaBaseViewModel.MainWindowViewModel.ShowBlurEffect = false;

            base.OnClosed(e);
        }
    }
}
