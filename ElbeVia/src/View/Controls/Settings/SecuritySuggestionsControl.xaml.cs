/*
 * Shows a panel explaining whichever security setting the pointer is over. Hovering an entry runs
 * its BaseSettingViewModel's show or hide command. The handler for the static
 * ShowLongDescriptionEvent shows translated explanation text, the setting's title and description,
 * and a toggle preset to the default. A blank title switches back to a general explanation and
 * hides the setting card.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AntiBrowserSpyLibrary.Utils.Delegates;
using ElbeVia.ViewModel.ViewModels;

namespace ElbeVia.View.Controls.Settings
{
    /// <summary>
    /// Interaction logic for SecuritySuggestionsControl.xaml
    /// </summary>
    public partial class SecuritySuggestionsControl : UserControl
    {
        public SecuritySuggestionsControl()
        {
            InitializeComponent();
            // The subscription is to a static event, so every instance of this control reacts to
            // events raised for any BaseSettingViewModel.
            BaseSettingViewModel.ShowLongDescriptionEvent += ShowLongDescriptionEvent;
        }

        private void ShowLongDescriptionEvent(object sender, string title, string description, bool defaultValue)
        {
            var baseSettingVM = sender as BaseSettingViewModel;

            // A whitespace-only title counts as blank. It restores the general texts and collapses
            // Border, leaving SettingTitle and the toggle unchanged.
            if(string.IsNullOrWhiteSpace( title ))
            {
                Title.Text = AbDefault.AbstractApplication.Language.GetTranslation("ElbeVia.Settings.SuggestionExplanation.Title");
                Description.Text = AbDefault.AbstractApplication.Language.GetTranslation("ElbeVia.Settings.SuggestionExplanation.Desc");

                Border.Visibility = System.Windows.Visibility.Collapsed;

                return;
            }

            Title.Text = AbDefault.AbstractApplication.Language.GetTranslation(title);
            Description.Text = AbDefault.AbstractApplication.Language.GetTranslation(description);

            // This relies on the sender being a BaseSettingViewModel when a title is given;
            // otherwise baseSettingVM is null here.
            SettingTitle.Text = AbDefault.AbstractApplication.Language.GetTranslation(baseSettingVM.Title);
            SettingDescription.Text = AbDefault.AbstractApplication.Language.GetTranslation(baseSettingVM.Description);

            Border.Visibility = System.Windows.Visibility.Visible;

            // The default value becomes both the preferred and the checked state, marked as not
            // chosen by the user.
            SettingToggleButton.IsUserPreferredValue = false;
            SettingToggleButton.PreferredValue = defaultValue;
            SettingToggleButton.IsChecked = defaultValue;
        }
    

        /// <summary>
        /// Elements whose DataContext is not a BaseSettingViewModel are ignored through the
        /// null-conditional chain.
        /// </summary>
        private void OnEntryMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((sender as System.Windows.FrameworkElement)?.DataContext as BaseSettingViewModel)?.ShowLongDescriptionCommand.Execute(null);
        }

        /// <summary>
        /// This runs the hide command for the entry the pointer has just left.
        /// </summary>
        private void OnEntryMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((sender as System.Windows.FrameworkElement)?.DataContext as BaseSettingViewModel)?.HideLongDescriptionCommand.Execute(null);
        }
    }
}
