// Plain stand-in for the maker's registration service (AbRegistration): the program is never
// registered, and nothing here can register it.
using System.Windows;
using System.Windows.Controls;

namespace AbRegistration
{
    public static class AbRegistrationFacade
    {
        /// <summary>
        /// The e-mail of the registered user; there is none.
        /// </summary>
        public static string GetUserEmail()
        {
            return null;
        }

        /// <summary>
        /// The trial screen: it only says that the program is not registered.
        /// </summary>
        public static void ShowTrialScreen(Window owner)
        {
            var window = new Window
            {
                Owner = owner,
                Title = "ElbeVia",
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner,
                Content = new TextBlock { Text = "This program is not registered.", Margin = new Thickness(24) }
            };
            window.ShowDialog();
        }
    }
}
