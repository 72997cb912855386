/*
 * Schedules and cancels local notifications on Android or iOS and records each returned platform
 * id in the NotificationsSaveData owned by NotificationsDataSaver, so a later session can cancel
 * what an earlier one queued. Each Set method first cancels the previous notification of its kind,
 * then schedules, stores the id and saves. Each Cancel method cancels and writes 0, the value
 * meaning nothing pending. Init must run before any other member, because saveData reads through
 * notificationsDataSaver_. OnDataLoaded replaces the five come-back reminders, and OnLogicLoaded
 * hooks kill-count changes.
 */
using System;
using Assets.SimpleAndroidNotifications;
using Content;
using SolleTo.Utils;
using EvriNex.Player;
using CraftyMultiplayerEngine;
using Game;
using SA.iOS.UserNotifications;
using UnityEngine;

namespace Game
{
    public class NotificationsManager : PermanentSingleton, EvriNex.INotificationsManager
    {
        private NotificationsDataSaver notificationsDataSaver_;
        /// <summary>
        /// Reads the saver's current object on every access, so changes land in the data that Save
        /// writes; nothing reaches disk until notificationsDataSaver_.Save() runs.
        /// </summary>
        private NotificationsSaveData saveData { get { return notificationsDataSaver_.NotificationsSaveData; } }
        private MyPlayerManager myPlayerManager_;

        public override void Init()
        {
            SingletonManager.Get(out notificationsDataSaver_);
            SingletonManager.Get(out myPlayerManager_);
        }

        public override void OnLogicLoaded()
        {
            myPlayerManager_.model.KillsCountChanged += OnKillsCountChanged;
        }

        private void OnKillsCountChanged(int kills)
        {
            // Passes when stored assassin kills plus current frags reach the content threshold and
            // no assassins notification id is stored; for a threshold of 10, 7 stored kills and 3
            // frags give 10 and pass.
            if (DataStorage.assassinsKillsCount + myPlayerManager_.model.KillFragsCount >= MultiplayerContentMap.PvpSettings.assassinChestKills &&
              saveData.chestAssassinsId == 0)
            {
                SetAssassinsChestNotification();
            }
        }

        public override void OnDataLoaded()
        {
            // First launch uses the initial timer settings and later launches the regular ones;
            // both paths cancel the five stored reminders before scheduling, so a relaunch
            // replaces reminders rather than adding to them.
            if (DataStorage.IsFirstLoad)
            {
                ScheduleInitialComeBackNotifications();
            }
            else
            {
                ScheduleNormalComeBackNotifications();
            }

            // Clears the app badge on iOS, since each iOS notification scheduled here sets the
            // badge to 1.
            if (CompileConstants.IOS)
            {
                IOSNativeUtility.SetApplicationBagesNumber(0);
            }

        }

        private void ScheduleInitialComeBackNotifications()
        {
            CancelComeBackNotifications();
            // Each id is stored as it is returned; on a platform that is neither Android nor iOS
            // it is 0.
            saveData.comeBack1Id = ScheduleLocalNotification(Localisations.Get("UI_Push_ComeBack1"), ContentMap.ProjectSettings.notificationInitialTimerComeBack1);
            saveData.comeBack2Id = ScheduleLocalNotification(Localisations.Get("UI_Push_ComeBack2"), ContentMap.ProjectSettings.notificationInitialTimerComeBack2);
            saveData.comeBack3Id = ScheduleLocalNotification(Localisations.Get("UI_Push_ComeBack3"), ContentMap.ProjectSettings.notificationInitialTimerComeBack3);
            saveData.comeBack4Id = ScheduleLocalNotification(Localisations.Get("UI_Push_ComeBack4"), ContentMap.ProjectSettings.notificationInitialTimerComeBack4);
            saveData.comeBack5Id = ScheduleLocalNotification(Localisations.Get("UI_Push_ComeBack5"), ContentMap.ProjectSettings.notificationInitialTimerComeBack5);
            notificationsDataSaver_.Save();
        }

        private void ScheduleNormalComeBackNotifications()
        {
            CancelComeBackNotifications();
            saveData.comeBack1Id = ScheduleLocalNotification(Localisations.Get("UI_Push_ComeBack1"), ContentMap.ProjectSettings.notificationTimerComeBack1);
            saveData.comeBack2Id = ScheduleLocalNotification(Localisations.Get("UI_Push_ComeBack2"), ContentMap.ProjectSettings.notificationTimerComeBack2);
            saveData.comeBack3Id = ScheduleLocalNotification(Localisations.Get("UI_Push_ComeBack3"), ContentMap.ProjectSettings.notificationTimerComeBack3);
            saveData.comeBack4Id = ScheduleLocalNotification(Localisations.Get("UI_Push_ComeBack4"), ContentMap.ProjectSettings.notificationTimerComeBack4);
            saveData.comeBack5Id = ScheduleLocalNotification(Localisations.Get("UI_Push_ComeBack5"), ContentMap.ProjectSettings.notificationTimerComeBack5);
            notificationsDataSaver_.Save();
        }

        /// <summary>
        /// Cancels by the stored ids, then zeroes them; ids already 0 are skipped inside
        /// CancelLocalNotification, and callers save afterward.
        /// </summary>
        private void CancelComeBackNotifications()
        {
            CancelLocalNotification(saveData.comeBack1Id);
            CancelLocalNotification(saveData.comeBack2Id);
            CancelLocalNotification(saveData.comeBack3Id);
            CancelLocalNotification(saveData.comeBack4Id);
            CancelLocalNotification(saveData.comeBack5Id);

            saveData.comeBack1Id = 0;
            saveData.comeBack2Id = 0;
            saveData.comeBack3Id = 0;
            saveData.comeBack4Id = 0;
            saveData.comeBack5Id = 0;
        }

        public void SetChestOpenNotification(int secondsLeft)
        {
            // Both the idle reminder and any earlier unlock pair are cleared, so only one chest
            // state is queued.
            CancelChestGotIdleNotification();
            CancelChestOpenNotification();
            saveData.chestOpenedId = ScheduleLocalNotification(Localisations.Get("UI_Push_Chest_Unlocked"), secondsLeft);
            // The second reminder fires notificationChestTimerAdditionalTime seconds after the
            // first: with secondsLeft 600 and an extra 3600 it comes at 4200 seconds.
            saveData.chestOpened2Id = ScheduleLocalNotification(Localisations.Get("UI_Push_Chest_Unlocked2"), secondsLeft + ContentMap.ProjectSettings.notificationChestTimerAdditionalTime);
            notificationsDataSaver_.Save();
        }

        public void CancelChestOpenNotification()
        {
            CancelLocalNotification(saveData.chestOpenedId);
            saveData.chestOpenedId = 0;
            CancelLocalNotification(saveData.chestOpened2Id);
            saveData.chestOpened2Id = 0;
            notificationsDataSaver_.Save();
        }

        public void SetChestGotIdleNotification()
        {
            CancelChestGotIdleNotification();
            if (saveData.chestOpenedId == 0)
            { //Если на таймер не запущен
                notificationsDataSaver_.Save();
            }
        }

        /// <summary>
        /// Unlike the other cancel methods this one does not save; callers save after it.
        /// </summary>
        public void CancelChestGotIdleNotification()
        {
            CancelLocalNotification(saveData.chestGotIdleId);
            saveData.chestGotIdleId = 0;
        }

        public void SetAssassinsChestNotification()
        {
            CancelAssassinsChestNotification();
            notificationsDataSaver_.Save();
        }

        public void CancelAssassinsChestNotification()
        {
            CancelLocalNotification(saveData.chestAssassinsId);
            saveData.chestAssassinsId = 0;
            notificationsDataSaver_.Save();
        }

        public void SetDailyChestNotification(int timeLeft)
        {
            CancelDailyChestNotification();
            // A non-positive timeLeft falls back to dailyChestNotifTimeout, and if that is also 0
            // or less nothing is scheduled, though the earlier notification is already cancelled
            // and saved. Example: timeLeft 0 with a timeout of 86400 schedules at 86400 seconds.
            timeLeft = timeLeft > 0 ? timeLeft : ContentMap.ProjectSettings.dailyChestNotifTimeout;
            if (timeLeft <= 0)
            {
                return;
            }

            saveData.chestDailyId = ScheduleLocalNotification(Localisations.Get("UI_DailyChest_Notif"), timeLeft, true, ContentMap.ProjectSettings.dailyChestNotifTimeout);
            Log.Info("[Notifications::Daily] Schedule new notification with id: " + saveData.chestDailyId);
            notificationsDataSaver_.Save();
        }

        public void CancelDailyChestNotification()
        {
            Log.Info("[Notifications::Daily]       Cancel notification with id: " + saveData.chestDailyId);
            CancelLocalNotification(saveData.chestDailyId);
            saveData.chestDailyId = 0;
            notificationsDataSaver_.Save();
        }

        public void SetSpecialOfferNotification(int secondsLeft)
        {
            CancelSpecialOfferNotification();
            notificationsDataSaver_.Save();
        }

        public void CancelSpecialOfferNotification()
        {
            CancelLocalNotification(saveData.specialOfferId);
            saveData.specialOfferId = 0;
            notificationsDataSaver_.Save();
        }

        public void SetLobbyGotchaNotification(int timeLeft)
        {
            CancelLobbyGotchaNotification();
            // Same fallback as the daily chest, using lobbyGotchaNotifTimeout.
            timeLeft = timeLeft > 0 ? timeLeft : ContentMap.ProjectSettings.lobbyGotchaNotifTimeout;
            if (timeLeft <= 0)
            {
                return;
            }

            saveData.lobbyGotchaId = ScheduleLocalNotification(Localisations.Get("UI_DailyChest_Notif"), timeLeft, true, ContentMap.ProjectSettings.lobbyGotchaNotifTimeout);
            Log.Info("[Notifications::Gotcha] Schedule new notification with id: " + saveData.lobbyGotchaId);
            notificationsDataSaver_.Save();
        }

        public void CancelLobbyGotchaNotification()
        {
            Log.Info("[Notifications::Gotcha]       Cancel notification with id: " + saveData.lobbyGotchaId);
            CancelLocalNotification(saveData.lobbyGotchaId);
            saveData.lobbyGotchaId = 0;
            notificationsDataSaver_.Save();
        }

        public void SetSaleNotification(int timeLeft)
        {
            CancelSaleNotification();
            // No fallback delay here: a non-positive timeLeft only logs, leaving the cancelled
            // sale notification unscheduled.
            if (timeLeft <= 0)
            {
                Log.Info($"[{nameof(NotificationsManager)}::{nameof(SetSaleNotification)}] Time left is zero");
                return;
            }

            saveData.saleId = ScheduleLocalNotification(Localisations.Get("UI_SALE_NOTIF"), timeLeft);

            notificationsDataSaver_.Save();
        }

        public void CancelSaleNotification()
        {
            CancelLocalNotification(saveData.saleId);
            saveData.saleId = 0;
            notificationsDataSaver_.Save();
        }

        public void SetStarterpackNotification(int timeLeft)
        {
            CancelStarterpackNotification();
            // Same rule as the sale notification: a non-positive time leaves nothing scheduled.
            if (timeLeft <= 0)
            {
                Log.Info($"[{nameof(NotificationsManager)}::{nameof(SetStarterpackNotification)}] Time left is zero");
                return;
            }

            saveData.starterpackId = ScheduleLocalNotification(Localisations.Get("UI_Starterpack_Notif"), timeLeft);

            notificationsDataSaver_.Save();
        }

        public void CancelStarterpackNotification()
        {
            CancelLocalNotification(saveData.starterpackId);
            saveData.starterpackId = 0;
            notificationsDataSaver_.Save();
        }

        /// <summary>
        /// Shorthand for a notification with isRepeating false and no repeat timeout.
        /// </summary>
        private int ScheduleLocalNotification(string message, int seconds)
        {
            return ScheduleLocalNotification(message, seconds, false, 0);
        }

        /// <summary>
        /// Returns the platform's notification id, or 0 when the build is neither Android nor iOS,
        /// which callers treat as nothing scheduled.
        /// </summary>
        private int ScheduleLocalNotification(string message, int seconds, bool isRepeating, int timeoutRepeating)
        {
            bool isSilentHours = CheckIfSilentHours(seconds);
            if (CompileConstants.ANDROID)
            {
                // On Android the delay is a TimeSpan, the title is the localized app name, and the
                // id comes from the plugin.
                return NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(seconds), UtilsLocalization.Localize("UI_App_Name"), message, Color.white, NotificationIcon.Icon);
            }

            if (CompileConstants.IOS)
            {
                // On iOS the fire time is local now plus seconds; the third argument is false
                // during silent hours, and the sound is set only outside them.
                ISN_LocalNotification ln = new ISN_LocalNotification(DateTime.Now.AddSeconds(seconds), message, !isSilentHours);
                if (!isSilentHours)
                {
                    ln.SetSoundName("local_push.wav");
                }

                // Every iOS notification sets the badge to 1, which OnDataLoaded resets to 0.
                ln.SetBadgesNumber(1);

                ln.Schedule();

                return ln.Id;
            }

            return 0;
        }

        private bool CheckIfSilentHours(int seconds)
        {


            DateTime attemptDate;
            DateTime now = DateTime.Now;
            attemptDate = now.AddSeconds(seconds);

            TimeSpan ftimeStart = new TimeSpan(10, 0, 0);
            TimeSpan ftimeEnd = new TimeSpan(22, 0, 0);
            TimeSpan attemptTime = attemptDate.TimeOfDay;
            // Silent unless the fire time of day lies strictly between 10:00 and 22:00 local time:
            // 23:30 and exactly 10:00 count as silent, 15:00 does not. A delay that crosses
            // midnight is judged by the later day's clock.
            return !(attemptTime > ftimeStart && attemptTime < ftimeEnd);
        }

        private void CancelLocalNotification(int notificationId)
        {
            // 0 marks an empty slot in the save data, so there is nothing to cancel.
            if (notificationId == 0)
            {
                return;
            }

            // Each platform cancels by the id it returned at scheduling.
            if (CompileConstants.ANDROID)
            {
                NotificationManager.Cancel(notificationId);
            }

            if (CompileConstants.IOS)
            {
                UM_NotificationController.Instance.CancelLocalNotification(notificationId);
            }
        }
    }
}
