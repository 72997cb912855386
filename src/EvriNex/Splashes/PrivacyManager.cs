using System;
using SolleTo.Infrastructure;
using EvriNex.Infrastructure;
using Game.Gui;
using UnityEngine;

namespace EvriNex.Splashes
{
    /// <summary>
    /// Shows the privacy notice once per install before the content download; the download goes
    /// on (as a task of the content queue) when the player has accepted it.
    /// </summary>
    public class PrivacyManager : PermanentSingleton
    {
        private const string AcceptedKey = "privacy_accepted";

        private QueueManager queueManager_;
        private PrivacyWindow window_;

        public override void Init()
        {
            SingletonManager.Get(out queueManager_);
        }

        public void SetParams(TaskQueue queue, Action accepted)
        {
            if (PlayerPrefs.GetInt(AcceptedKey, 0) == 1)
            {
                queueManager_.AddTask(accepted, queue);
                return;
            }

            NguiManager nguiManager = SingletonManager.Get<NguiManager>();
            PrefabsManagerNGUI prefabsManager = SingletonManager.Get<PrefabsManagerNGUI>();
            var hierarchy = prefabsManager.InstantiateNGUIIn<PrivacyWindowHierarchy>(PrefabNamesNGUI.UIPrivacyWindow, nguiManager.UiRoot.gameObject);
            window_ = new PrivacyWindow(hierarchy);
            window_.Show(() =>
            {
                PlayerPrefs.SetInt(AcceptedKey, 1);
                PlayerPrefs.Save();
                window_.Hide();
                window_ = null;
                queueManager_.AddTask(accepted, queue);
            });
        }
    }
}
