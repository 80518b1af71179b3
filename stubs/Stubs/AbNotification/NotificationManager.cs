// Plain stand-in for the maker's notification library (AbNotification): it keeps the notification
// shown last and tells when it is closed; it draws nothing.
using System;
using AbNotification.Interface;
using AbNotification.Model;
using AbNotification.ViewModel.ViewModels;

namespace AbNotification
{
    public class NotificationManager
    {
        private object _current;
        private int _currentMessageId;

        public event EventHandler<NotificationClosedEventArgs> NotificationClosed;

        public void AddNotification(NotificationViewModel notificationViewModel, int? duration, int messageId)
        {
            Show(notificationViewModel, messageId);
        }

        public void AddNotification(ICustomNotification customControl, int? duration, int messageId)
        {
            Show(customControl, messageId);
        }

        public void ClearCurrentNotification()
        {
            if (_current == null)
            {
                return;
            }
            _current = null;
            NotificationClosed?.Invoke(this, new NotificationClosedEventArgs(_currentMessageId));
        }

        private void Show(object notification, int messageId)
        {
            ClearCurrentNotification();
            _current = notification;
            _currentMessageId = messageId;
        }
    }
}

namespace AbNotification.Interface
{
    public interface ICustomNotification
    {
    }
}

namespace AbNotification.Model
{
    public class NotificationClosedEventArgs : EventArgs
    {
        public int MessageId { get; }

        public NotificationClosedEventArgs(int messageId)
        {
            MessageId = messageId;
        }
    }
}

namespace AbNotification.ViewModel.ViewModels
{
    public class NotificationViewModel
    {
    }
}
