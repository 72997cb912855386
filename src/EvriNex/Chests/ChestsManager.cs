using System;
using System.Collections.Generic;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.ShapeEngine;
using EvriNex.Splashes;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using UnityEngine;

namespace EvriNex.Chests
{
    /// <summary>
    /// The player's reward chests: the slots the server syncs, the one whose timer runs, the chests
    /// window and the informer over the island's chest. Subclasses send the requests to the server.
    /// </summary>
    public abstract class ChestsManager : Singleton
    {
        private static ChestsManager instance_;

        protected ChestsWindow chestsWindow;
        protected ChestOpener chestOpener;
        protected GetSetFileManager getSetFileManager;

        private TimeManager timeManager_;
        private WindowsManager windowsManager_;
        private INotificationsManager notificationsManager_;
        private UnityTimer timer_;
        private ChestInformerHierarchy informer_;
        private RewardChest openedChest_;
        private int notifiedEnd_ = int.MinValue;

        public List<RewardChest> RewardChests { get; protected set; } = new List<RewardChest>();

        /// <summary>
        /// The chest whose timer runs; only one opens at a time.
        /// </summary>
        public RewardChest OpeningChest { get; private set; }

        public override void Init()
        {
            instance_ = this;
            SingletonManager.Get(out chestOpener);
            SingletonManager.Get(out getSetFileManager);
            SingletonManager.Get(out timeManager_);
            SingletonManager.Get(out windowsManager_);
            SingletonManager.TryGet(out notificationsManager_);
        }

        /// <summary>
        /// The states are refreshed each second, so a timer that runs out makes its chest ready.
        /// </summary>
        public override void OnDataLoaded()
        {
            timer_ = new UnityTimer(1, false, true);
            timer_.repeat = true;
            timer_.Completeted += UpdateChests;
            timer_.Start();
        }

        public override void Dispose()
        {
            if (timer_ != null)
            {
                timer_.Stop();
                timer_.Completeted -= UpdateChests;
            }
            foreach (RewardChest chest in RewardChests)
            {
                if (chest.modelInstance != null)
                    UnityEngine.Object.Destroy(chest.modelInstance);
            }
            if (chestsWindow != null)
                chestsWindow.Dispose();
            if (instance_ == this)
                instance_ = null;
        }

        public int GetTimeLeft(RewardChest chest)
        {
            return Math.Max(0, chest.startTime + chest.timeToOpen - timeManager_.CurrentTimestamp);
        }

        public void ToggleChestsWindow()
        {
            windowsManager_.ToggleWindow(chestsWindow);
        }

        /// <summary>
        /// Starts the timer of a locked chest, unless another one is opening.
        /// </summary>
        public void StartChest(RewardChest chest)
        {
            if (chest.state != RewardChestState.Locked)
                return;
            if (OpeningChest != null)
            {
                MessageBroadcaster.ReportInfo(Localisations.Get(LangMap.uiOpeningOther));
                return;
            }
            chest.startTime = timeManager_.CurrentTimestamp;
            SendStartChest(chest.slotId);
            UpdateChests();
        }

        /// <summary>
        /// Opens a ready chest, or an opening or locked one for its boost price in crystals (without
        /// them, the bank opens instead); the rewards come with the server's answer, and the chest
        /// leaves its slot then (RemoveOpenedChest).
        /// </summary>
        public void OpenChest(RewardChest chest)
        {
            int boostPrice = chest.state == RewardChestState.Taking ? 0 : chest.boostPrice;
            if (!SingletonManager.Get<MyPlayerManager>().IsEnoughMoney((int)Game.MoneyType.REAL, boostPrice))
            {
                Game.Banking.BankController.ShowBankWith((int)Game.MoneyType.REAL);
                return;
            }
            openedChest_ = chest;
            SendOpenChest(chest.slotId, boostPrice);
            chestsWindow.HideChests();
            chestOpener.selectedChestWindow.OpenWindow(chest);
        }

        /// <summary>
        /// The server's answer to OpenChest takes the chest out of its slot.
        /// </summary>
        protected void RemoveOpenedChest()
        {
            RewardChests.Remove(openedChest_);
            DataStorage.rewardChestsCount = RewardChests.Count;
            chestsWindow.FillRewardChestSlots();
            UpdateChests();
        }

        /// <summary>
        /// Puts the informer (state and time left) over the island's chest; it opens the window.
        /// </summary>
        public void SetChestInformer(ShapeInstance shape)
        {
            NguiManager nguiManager;
            PrefabsManagerNGUI prefabsManager;
            SingletonManager.Get(out nguiManager);
            SingletonManager.Get(out prefabsManager);
            informer_ = prefabsManager.InstantiateNGUIIn<ChestInformerHierarchy>("UIChestInformer", nguiManager.UiRoot.gameObject);
            informer_.followTarget.target = shape.Transform;
            ButtonSet.Up(informer_.button, ToggleChestsWindow);
            UpdateChests();
        }

        /// <summary>
        /// Locked until started, Opening while the timer runs, Taking after.
        /// </summary>
        protected void UpdateChests()
        {
            OpeningChest = null;
            bool anyReady = false;
            foreach (RewardChest chest in RewardChests)
            {
                if (chest.startTime == 0)
                {
                    chest.state = RewardChestState.Locked;
                }
                else if (GetTimeLeft(chest) > 0)
                {
                    chest.state = RewardChestState.Opening;
                    OpeningChest = chest;
                }
                else
                {
                    chest.state = RewardChestState.Taking;
                    anyReady = true;
                }
            }
            anyReady |= UpdateExtraChests();
            UpdateNotifications();
            UpdateInformer(anyReady);
        }

        /// <summary>
        /// The chest's notifications are set again only when a chest starts or its time changes (its
        /// end here, -1 for a locked chest, 0 for none), not on each second's update.
        /// </summary>
        private void UpdateNotifications()
        {
            int end = OpeningChest != null ? OpeningChest.startTime + OpeningChest.timeToOpen
                : RewardChests.Exists(chest => chest.state == RewardChestState.Locked) ? -1 : 0;
            if (notificationsManager_ == null || end == notifiedEnd_)
                return;
            notifiedEnd_ = end;
            if (OpeningChest != null)
                notificationsManager_.SetChestOpenNotification(GetTimeLeft(OpeningChest));
            else if (end == -1)
                notificationsManager_.SetChestGotIdleNotification();
            else
                notificationsManager_.CancelChestOpenNotification();
        }

        private void UpdateInformer(bool anyReady)
        {
            if (informer_ == null)
                return;
            informer_.timeLeftLabel.gameObject.SetActive(OpeningChest != null);
            informer_.statusLabel.gameObject.SetActive(anyReady);
            informer_.statusLabel.text = Localisations.Get(LangMap.uiOpen);
            if (OpeningChest != null)
                informer_.timeLeftLabel.text = GetTimeLeft(OpeningChest).ToTimerCounter();
        }

        /// <summary>
        /// Whether a chest besides the slots is ready to take.
        /// </summary>
        protected virtual bool UpdateExtraChests()
        {
            return false;
        }

        protected abstract bool IsAdAvailable();

        protected abstract void SendOpenAssassinsChest();

        protected abstract void SendOpenChest(int slotId, int boostPrice);

        protected abstract void SendStartChest(int slotId);

        /// <summary>
        /// Puts the chest's model, loaded from its file, into a chest view of its own.
        /// </summary>
        public static void SetChestModel(RewardChest chest)
        {
            if (chest.fileHolder == null || chest.fileHolder.loadedAssetBundle == null)
                return;
            if (chest.view == null)
                chest.view = new ChestView();
            chest.modelInstance = (GameObject)chest.fileHolder.Instantiate();
            chest.modelInstance.transform.SetParent(chest.view.hierarchy.transform, false);
            foreach (Transform child in chest.modelInstance.GetComponentsInChildren<Transform>())
                child.gameObject.layer = chest.view.Layer;
            PlayChestAnimation(chest, "chest_idle");
        }

        public static void PlayChestAnimation(RewardChest chest, string animationName)
        {
            if (chest == null || chest.modelInstance == null)
                return;
            Animator animator = chest.modelInstance.GetComponentInChildren<Animator>();
            if (animator != null)
                animator.Play(animationName);
        }

        /// <summary>
        /// A match won with every chest slot full brings no chest: the player is told first and
        /// may go on or open chests.
        /// </summary>
        public static void CheckEmptyRewardChestsSlots(Action onContinue)
        {
            if (instance_ == null || instance_.RewardChests.Count < GameEngineContentMap.EngineConstants.rewardChestsMaxCount)
            {
                onContinue();
                return;
            }
            DialogWindowManager dialogs;
            SingletonManager.Get(out dialogs);
            dialogs.ShowDialogue(Localisations.Get(LangMap.uiNoRewardChestsSlotsWarning), onContinue, instance_.ToggleChestsWindow,
                Localisations.Get(LangMap.uiContinue), Localisations.Get(LangMap.uiGoOpenChests));
        }
    }
}
