// Stand-in for the Simple Android Notifications asset (Assets.SimpleAndroidNotifications): a
// notification is not shown by a device here; each scheduled one is printed and kept in a list.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Clock
    }

    public class ScheduledNotification
    {
        public int Id;
        public DateTime FireTime;
        public string Title;
        public string Message;
    }

    public static class NotificationManager
    {
        private static int lastId;

        public static List<ScheduledNotification> Scheduled { get; } = new List<ScheduledNotification>();

        /// <summary>
        /// smallIconColor, smallIcon and sound are ignored here, while the asset passes them on to
        /// the Android notification it schedules.
        /// </summary>
        public static int Send(TimeSpan delay, string title, string message, Color smallIconColor,
            NotificationIcon smallIcon, bool sound)
        {
            ScheduledNotification notification = new ScheduledNotification
            {
                Id = ++lastId,
                FireTime = DateTime.Now + delay,
                Title = title,
                Message = message
            };
            Scheduled.Add(notification);
            Debug.HostLog("Notification " + notification.Id + " at " + notification.FireTime.ToString("yyyy-MM-dd HH:mm:ss")
                + ": " + title + " / " + message);
            return notification.Id;
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.HostLog("Notifications cancelled");
        }
    }
}
