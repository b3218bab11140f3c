// Stand-in for the phone's notification centre behind UnityEngine.iOS.NotificationServices: it
// keeps the types registered for and the scheduled local notifications, and logs each.
namespace UnityEngine.iOS
{
    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public class LocalNotification
    {
        public DateTime fireDate;
        public string alertAction;
        public string alertBody;
    }

    public static class NotificationServices
    {
        static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

        public static NotificationType enabledNotificationTypes { get; private set; }

        public static LocalNotification[] scheduledLocalNotifications => scheduled.ToArray();

        public static void RegisterForNotifications(NotificationType notificationTypes)
        {
            enabledNotificationTypes = notificationTypes;
            Debug.Log("Registered for notifications: " + notificationTypes);
        }

        /// <summary>
        /// The notification is only recorded and logged; it is never delivered at its fireDate, as
        /// iOS would deliver it.
        /// </summary>
        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            scheduled.Add(notification);
            Debug.Log("Notification \"" + notification.alertAction + "\" scheduled for " + notification.fireDate);
        }
    }
}
