// Stands in for the iOS local notification parts of Stan's Assets plug-ins
// (SA.iOS.UserNotifications): ISN_LocalNotification, IOSNativeUtility and
// UM_NotificationController. Scheduled notifications and the badge number are kept in memory; the
// scheduled ones are printed, as scheduled and, those still pending, when the game quits.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.iOS.UserNotifications
{
    public class ISN_LocalNotification
    {
        public static readonly Dictionary<int, ISN_LocalNotification> Scheduled = new Dictionary<int, ISN_LocalNotification>();

        private static int lastId;

        static ISN_LocalNotification()
        {
            Application.quitting += () =>
            {
                Console.WriteLine("[Notifications] scheduled at quit: " + Scheduled.Count);
                foreach (var n in Scheduled.Values)
                {
                    n.Print();
                }
            };
        }

        public ISN_LocalNotification(DateTime fireDate, string message, bool useSound = true)
        {
            Id = ++lastId;
            FireDate = fireDate;
            Message = message;
            UseSound = useSound;
        }

        public int Id { get; private set; }

        public DateTime FireDate { get; private set; }

        public string Message { get; private set; }

        public bool UseSound { get; private set; }

        public string SoundName { get; private set; }

        public int Badges { get; private set; }

        public void SetSoundName(string soundName)
        {
            SoundName = soundName;
        }

        public void SetBadgesNumber(int badges)
        {
            Badges = badges;
        }

        public void Schedule()
        {
            Scheduled[Id] = this;
            Console.Write("[Notifications] scheduled: ");
            Print();
        }

        private void Print()
        {
            Console.WriteLine("#" + Id + " at " + FireDate.ToString("yyyy-MM-dd HH:mm:ss") + ": " + Message);
        }
    }

    public static class IOSNativeUtility
    {
        public static int ApplicationBadgesNumber { get; private set; }

        public static void SetApplicationBagesNumber(int badges)
        {
            // The number is only stored here; the plug-in also sets it as the badge on the app's
            // icon.
            ApplicationBadgesNumber = badges;
        }
    }

    public class UM_NotificationController
    {
        public static UM_NotificationController Instance { get; } = new UM_NotificationController();

        public void CancelLocalNotification(int id)
        {
            ISN_LocalNotification.Scheduled.Remove(id);
        }
    }
}
