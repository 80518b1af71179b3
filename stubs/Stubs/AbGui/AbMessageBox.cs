// Stand-in for the maker's GUI library (AbGui): a message box handing on to WPF's MessageBox.
using System.Windows;

namespace AbGui.Controls.Dialogs.AbMessageBox
{
    public static class AbMessageBox
    {
        public static bool? ShowDialog(string message)
        {
            return MessageBox.Show(message) == MessageBoxResult.OK;
        }
    }
}
