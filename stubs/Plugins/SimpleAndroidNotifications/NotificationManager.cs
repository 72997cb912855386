// Stands in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications):
// scheduled notifications are kept in memory under the id handed back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Icon
    }

    public static class NotificationManager
    {
        public static readonly Dictionary<int, (DateTime fireTime, string title, string message)> Scheduled =
            new Dictionary<int, (DateTime fireTime, string title, string message)>();

        private static int lastId;

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Icon)
        {
            Scheduled[++lastId] = (DateTime.Now + delay, title, message);
            return lastId;
        }

        public static void Cancel(int id)
        {
            Scheduled.Remove(id);
        }
    }
}
