/*
 * Shows a panel explaining whichever cleaning entry the pointer is over. Hovering an entry runs
 * show or hide commands on that entry's view model. The handler for the static
 * ShowLongDescriptionEvent fills in the explanation text, the entry's own title and description,
 * and a toggle set to the supplied default. When the title is blank, it falls back to a general
 * explanation.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AntiBrowserSpyLibrary.Utils.Delegates;
using ElbeVia.ViewModel.ViewModels;

namespace ElbeVia.View.Controls.Settings
{
    /// <summary>
    /// Interaction logic for CleaningSuggestionsControl.xaml
    /// </summary>
    public partial class CleaningSuggestionsControl : UserControl
    {
        public CleaningSuggestionsControl()
        {
            InitializeComponent();
            // The event is static, so this handler runs for events from every
            // BaseCleaningViewModel, not only for entries inside this control.
            BaseCleaningViewModel.ShowLongDescriptionEvent += ShowLongDescriptionEvent;
        }

        private void ShowLongDescriptionEvent(object sender, string title, string description, bool defaultValue)
        {
            var baseCleaningVM = sender as BaseCleaningViewModel;

            // A blank or whitespace title means no entry is being described. The general
            // translated texts are shown and the entry card (Border) is collapsed, so the later
            // fields are left as they were.
            if (string.IsNullOrWhiteSpace(title))
            {
                Title.Text = AbDefault.AbstractApplication.Language.GetTranslation("ElbeVia.Settings.CleaningSuggestionExplanation.Title");
                Description.Text = AbDefault.AbstractApplication.Language.GetTranslation("ElbeVia.Settings.CleaningSuggestionExplanation.Desc");
                
                Border.Visibility = System.Windows.Visibility.Collapsed;

                return;
            }

            Title.Text = AbDefault.AbstractApplication.Language.GetTranslation(title);
            Description.Text = AbDefault.AbstractApplication.Language.GetTranslation(description);

            // When the title is non-blank the sender must be a BaseCleaningViewModel, because the
            // as-cast yields null for any other sender and this dereference needs an instance.
            SettingTitle.Text = AbDefault.AbstractApplication.Language.GetTranslation(baseCleaningVM.Title);
            SettingDescription.Text = AbDefault.AbstractApplication.Language.GetTranslation(baseCleaningVM.Description);

            Border.Visibility = System.Windows.Visibility.Visible;

            // The toggle is reset to show the supplied default as the preferred rather than
            // user-chosen state; for example, defaultValue true leaves it checked with
            // PreferredValue true.
            SettingToggleButton.IsUserPreferredValue = false;
            SettingToggleButton.PreferredValue = defaultValue;
            SettingToggleButton.IsChecked = defaultValue;
        }
    

        /// <summary>
        /// The hovered element's DataContext supplies the view model. The null-conditionals make
        /// elements without a BaseCleaningViewModel context do nothing.
        /// </summary>
        private void OnEntryMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((sender as System.Windows.FrameworkElement)?.DataContext as BaseCleaningViewModel)?.ShowLongDescriptionCommand.Execute(null);
        }

        /// <summary>
        /// This is the counterpart of mouse-enter and runs the hide command on the same kind of
        /// DataContext.
        /// </summary>
        private void OnEntryMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((sender as System.Windows.FrameworkElement)?.DataContext as BaseCleaningViewModel)?.HideLongDescriptionCommand.Execute(null);
        }
    }
}
