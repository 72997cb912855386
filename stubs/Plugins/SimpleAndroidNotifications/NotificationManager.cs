// Stands in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications):
// scheduled notifications are kept in memory under the id handed back and printed, as scheduled
// and, those still pending, when the game quits.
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

        static NotificationManager()
        {
            Application.quitting += () =>
            {
                Console.WriteLine("[Notifications] scheduled at quit: " + Scheduled.Count);
                foreach (var n in Scheduled)
                {
                    Print(n.Key, n.Value.fireTime, n.Value.title, n.Value.message);
                }
            };
        }

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Icon)
        {
            // smallIconColor and smallIcon are ignored here; the plug-in uses them for the
            // notification's small icon.
            Scheduled[++lastId] = (DateTime.Now + delay, title, message);
            Console.Write("[Notifications] scheduled in " + (int)delay.TotalSeconds + " s: ");
            Print(lastId, DateTime.Now + delay, title, message);
            return lastId;
        }

        public static void Cancel(int id)
        {
            Scheduled.Remove(id);
        }

        private static void Print(int id, DateTime fireTime, string title, string message)
        {
            Console.WriteLine("#" + id + " at " + fireTime.ToString("yyyy-MM-dd HH:mm:ss") + " \"" + title + "\": " + message);
        }
    }
}
