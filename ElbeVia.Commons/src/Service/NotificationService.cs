/*
 * Owns the application's system tray icon and passes notification requests to a
 * NotificationManager, raising its NotificationClosed event again. Construction does everything
 * needed for display: it resolves the translated app name, subscribes to the manager, loads the
 * icons and creates the tray icon. If enabled, it also shows a start balloon. Subclasses customise
 * the tray through the virtual InitIcons, CreateContextMenu and DoubleClick, and the first two run
 * from this base constructor, before any subclass constructor body. Close removes the subscription
 * and the tray icon, then disposes every loaded Icon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Resources;

using AbCommons.Commands;
using AbCommons.Models;

using AbLanguage;

using AbLog.Commons.Interfaces;

using AbNotification;
using AbNotification.Interface;
using AbNotification.Model;
using AbNotification.ViewModel.ViewModels;

using Hardcodet.Wpf.TaskbarNotification;

namespace ElbeVia.Commons.Service
{
    public class NotificationService
    {
        protected readonly IAbLog _log;
        protected readonly AppInformation _appInformation;
        protected readonly Language _language;
        protected readonly NotificationManager _notificationManager;
        protected readonly string _appName;
        /// <summary>
        /// Must contain "AppNameString" and, when the start notification is on,
        /// "StartNotificationString"; a missing key throws KeyNotFoundException during
        /// construction.
        /// </summary>
        protected readonly Dictionary<string, string> _translationKeys;
        protected readonly bool _showStartNotification;
        protected readonly int _notificationDuration;

        private TaskbarIcon _taskbarIcon;
        /// <summary>
        /// Icons by name; the tray needs a "QuickLaunch" entry, and UpdateIconAndToolTip looks
        /// icons up by these names.
        /// </summary>
        protected Dictionary<string, Icon> _iconHandles;
        /// <summary>
        /// Display time in milliseconds used when a caller omits duration; an explicit null still
        /// reaches the manager unchanged.
        /// </summary>
        private const int _defaultNotificationDuration = 5000;

        public event Action<NotificationClosedEventArgs> NotificationClosed;

        /// <summary>
        /// A library to display system tray notification and custom notifications.
        /// </summary>
        /// <param name="log">Logger</param>
        /// <param name="notificationManager">Custom NotificationManager instance</param>
        /// <param name="appInformation">Application information details</param>
        /// <param name="language">The Language instance of the App</param>
        /// <param name="translationKeys">Keys to retrieving translation strings for App name and Start Notification strings</param>
        /// <param name="showStartNotification">Determines if application start notification should show or not</param>
        public NotificationService(IAbLog log, NotificationManager notificationManager, AppInformation appInformation, Language language, Dictionary<string, string> translationKeys, bool showStartNotification = true)
        {
            _log = log;
            _appInformation = appInformation;
            _language = language;
            _translationKeys = translationKeys;
            _showStartNotification = showStartNotification;
            // The translated name is fetched once and reused for the tooltip and the start
            // balloon.
            _appName = _language.GetTranslation(_translationKeys["AppNameString"]);
            _notificationManager = notificationManager;
            // Paired with the removal in Close; until then, the manager's event keeps a reference
            // to this instance.
            _notificationManager.NotificationClosed += OnNotificationClosed;

            // Must run before ShowStartNotification, which shows its balloon on the tray icon
            // created here.
            ShowNotificationIcon();

            if (_showStartNotification)
            {
                ShowStartNotification();
            }
        }

        /// <summary>
        /// Display a system notification based on NotificationViewModel
        /// </summary>
        /// <param name="notificationViewModel">A NotificationViewModel instance to display</param>
        /// <param name="duration">Duration in ms to display the notification</param>
        /// <param name="messageId">Custom message id</param>
        public void ShowNotification(NotificationViewModel notificationViewModel, int? duration = _defaultNotificationDuration, int messageId = 0)
        {
            _notificationManager.AddNotification(notificationViewModel, duration, messageId);
        }

        /// <summary>
        /// Display a custom notification
        /// </summary>
        /// <param name="customControl">Custom control to display. Must implement <see cref="ICustomNotification"/> interface</param>
        /// <param name="duration">Duration in ms to display the notification</param>
        /// <param name="messageId">Custom message id</param>
        public void ShowNotification(ICustomNotification customControl, int? duration = _defaultNotificationDuration, int messageId = 0)
        {
            _notificationManager.AddNotification(customControl, duration, messageId);
        }

        /// <summary>
        /// Called when a notification gets closed by the notification manager
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">NotificationClosedEventArgs event</param>
        protected void OnNotificationClosed(object sender, NotificationClosedEventArgs e)
        {
            NotificationClosed?.Invoke(e);
        }

        /// <summary>
        /// Clears the current notification, if any, from the screen
        /// </summary>
        public void ClearCurrentNotification()
        {
            _notificationManager.ClearCurrentNotification();
        }

        /// <summary>
        /// Called when closing the notification manager
        /// </summary>
        public virtual void Close()
        {
            _notificationManager.NotificationClosed -= OnNotificationClosed;
            CloseNotifyIcon();

            // Disposes every icon from InitIcons, after the tray icon that displays one of them
            // has been closed.
            foreach (var icon in _iconHandles.Values)
            {
                icon.Dispose();
            }
        }

        /// <summary>
        /// Updates Taskbar tooltip string and the system tray icon
        /// </summary>
        /// <param name="tooltip">System tray icon tooltip string</param>
        /// <param name="iconString">System tray icon to be used</param>
        public void UpdateIconAndToolTip(string tooltip, string iconString)
        {
            _taskbarIcon.ToolTipText = tooltip;
            // iconString must be a key added by InitIcons or an override. An unknown key throws
            // KeyNotFoundException after the new tooltip has already been applied.
            _taskbarIcon.Icon = _iconHandles[iconString];
        }

        #region System tray icon (Taskbar)
        /// <summary>
        /// Display a system tray icon with its default parameters so the app can run in background.
        /// </summary>
        protected void ShowNotificationIcon()
        {
            // Icons are loaded first because the tray icon takes the "QuickLaunch" entry below.
            InitIcons();

            _taskbarIcon = new TaskbarIcon();

            // Changing default behavior by adding context menu on taskbar icon right click
            System.Windows.Controls.ContextMenu contextMenu = CreateContextMenu();
            // A null menu, which the base CreateContextMenu returns, leaves the tray icon's
            // default right-click behaviour.
            if (contextMenu != null)
            {
                _taskbarIcon.ContextMenu = contextMenu;
            }

            _taskbarIcon.ToolTipText = _appName;

            // Double-clicks go to the virtual DoubleClick, which does nothing unless it is
            // overridden.
            _taskbarIcon.DoubleClickCommand = new RelayCommand(DoubleClick);

            // Throws KeyNotFoundException if InitIcons, or its override, added no "QuickLaunch"
            // icon.
            _taskbarIcon.Icon = _iconHandles["QuickLaunch"];
            _taskbarIcon.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Create a custom context menu when right clicking on the taskbar icon.
        /// Override by child class.
        /// </summary>
        /// <returns>A ContextMenu instance</returns>
        protected virtual System.Windows.Controls.ContextMenu CreateContextMenu()
        {
            return null;
        }

        /// <summary>
        /// Double click action on the system tray icon.
        /// Override by child class.
        /// </summary>
        /// <param name="obj">An object</param>
        protected virtual void DoubleClick(object obj) {}

        /// <summary>
        /// Initialize default icons on the application resoruce stream
        /// </summary>
        protected virtual void InitIcons()
        {
            // An override must create this dictionary and add "QuickLaunch", because
            // ShowNotificationIcon and Close both use it.
            _iconHandles = new Dictionary<string, Icon>();
            StreamResourceInfo iconStreamResource = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/ElbeVia.Commons;component/Resources/Icons/icon.ico"));

            if (iconStreamResource != null)
            {
                using (Stream iconStream = iconStreamResource.Stream)
                {
                    // The icon is sized to the system's small-icon size, and the resource stream
                    // is closed once the Icon is built.
                    _iconHandles.Add("QuickLaunch", new Icon(iconStream, SystemInformation.SmallIconSize));
                }
            }
        }

        /// <summary>
        /// Close the system tray icon.
        /// </summary>
        protected void CloseNotifyIcon()
        {
            // Errors while hiding or disposing are logged at Info level and swallowed, so Close
            // still goes on to dispose the icons.
            try
            {
                if (_taskbarIcon != null)
                {
                    _taskbarIcon.Visibility = System.Windows.Visibility.Collapsed;
                    _taskbarIcon.Dispose();
                    // Cleared so that a second call does nothing.
                    _taskbarIcon = null;
                }
            }
            catch (Exception e)
            {
                _log?.Info("Error while disposing taskbar icon", e);
            }
        }
        #endregion

        private void ShowStartNotification()
        {
            // The translation is a format string whose {0} receives the app name.
            string startNotificationString = string.Format(_language.GetTranslation(_translationKeys["StartNotificationString"]), _appName);

            if (startNotificationString != null)
            {
                _taskbarIcon.ShowBalloonTip(_appName, startNotificationString, BalloonIcon.Info);
            }
        }
    }
}
