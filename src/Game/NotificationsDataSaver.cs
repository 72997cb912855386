/*
 * Loads the notification id record from the unencoded file NotificationsBlockRoom at Init and
 * writes it back on request, so NotificationsManager can reach stored ids across sessions.
 */
using SolleTo.Utils;
using Game;
using UnityEngine;

namespace Game
{
    public class NotificationsDataSaver : PermanentSingleton
    {
        private string saveFileName = "NotificationsBlockRoom";

        public NotificationsSaveData NotificationsSaveData { get; private set; }
    
        public override void Init()
        {
            Load();
            // Saving right after loading writes the file even on a first run.
            Save();
        }

        public void Save()
        {
            DataSaver.Save(NotificationsSaveData, saveFileName);
        }
        private void Load()
        {
            NotificationsSaveData = DataSaver.Load<NotificationsSaveData>(saveFileName);
            if (NotificationsSaveData == null)
            {
                NotificationsSaveData = new NotificationsSaveData();
            }
        }
    }
}
