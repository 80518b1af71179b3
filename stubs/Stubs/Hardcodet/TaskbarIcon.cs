// Stand-in for Hardcodet.Wpf.TaskbarNotification: a tray icon handing on to WinForms' NotifyIcon.
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public enum BalloonIcon
    {
        None,
        Info,
        Warning,
        Error
    }

    public class TaskbarIcon : IDisposable
    {
        /// <summary>
        /// NotifyIcon starts hidden, so unlike Hardcodet's TaskbarIcon, which shows its icon once
        /// created, nothing appears in the tray until Visibility is set to Visible.
        /// </summary>
        private readonly NotifyIcon _notifyIcon = new NotifyIcon();

        public System.Windows.Controls.ContextMenu ContextMenu { get; set; }

        public ICommand DoubleClickCommand { get; set; }

        public string ToolTipText
        {
            get => _notifyIcon.Text;
            set => _notifyIcon.Text = value;
        }

        public Icon Icon
        {
            get => _notifyIcon.Icon;
            set => _notifyIcon.Icon = value;
        }

        public Visibility Visibility
        {
            get => _notifyIcon.Visible ? Visibility.Visible : Visibility.Collapsed;
            set => _notifyIcon.Visible = value == Visibility.Visible;
        }

        public TaskbarIcon()
        {
            _notifyIcon.DoubleClick += (sender, e) => DoubleClickCommand?.Execute(null);
            _notifyIcon.MouseUp += (sender, e) =>
            {
                if (e.Button == MouseButtons.Right && ContextMenu != null)
                {
                    ContextMenu.IsOpen = true;
                }
            };
        }

        public void ShowBalloonTip(string title, string message, BalloonIcon symbol)
        {
            _notifyIcon.ShowBalloonTip(5000, title, message, (ToolTipIcon)symbol);
        }

        public void Dispose()
        {
            _notifyIcon.Dispose();
        }
    }
}
