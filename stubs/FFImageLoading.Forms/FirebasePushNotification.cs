// Stand-in for Plugin.FirebasePushNotification (not served here): the app's events, and Deliver, the push
// service's part, through which the host or a test hands the app a notification.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        public static FirebasePushNotificationManager Current { get; } = new FirebasePushNotificationManager();
    }

    public class FirebasePushNotificationManager
    {
        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;
        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationDeleted;

        /// <summary>
        /// A notification arrives while the app runs (received), or the user opens it from the tray (opened).
        /// </summary>
        public void Deliver(IDictionary<string, object> data, bool opened = false)
        {
            if (opened)
                OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs { Data = data });
            else
                OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs { Data = data });
        }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; }
        public string Identifier { get; set; }
    }
}
