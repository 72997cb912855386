/*
 * Handles reward chests for the online game. ChestOpenerProject forwards bonus chest contents from
 * the HUD broadcaster to a chest window it owns and lets callers open or close that window until
 * it is disposed. ChestsManagerOnline supplies the network side of ChestsManager: start, open and
 * boost requests go out through the HTTP session, the player's chest slots are rebuilt from each
 * sync response, and start and open responses update or remove the chest being opened. Init must
 * run before responses arrive, since it subscribes the handlers that Dispose later removes.
 */
using SolleTo.Content;
using EvriNex.Chests;
using EvriNex.Content;
using EvriNex.Player;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Broad;
using Game.Gui;
using RemoteData.Lua;
using System.Collections.Generic;

namespace Game.Chests
{
    public sealed class ChestOpenerProject : Singleton
    {
        private GameEngineHudBroadcaster _hudBroadcaster;
        private UIChestWindowProject _window;

        public override void OnDataLoaded()
        {
            SingletonManager.Get(out _hudBroadcaster);
            _window = new UIChestWindowProject();

            _hudBroadcaster.OnBonusChestRecived += OnBonusChestRecived;
        }

        /// <summary>
        /// After Dispose the window is null, so OpenWindow, CloseWindow and OnBonusChestRecived all
        /// return without doing anything.
        /// </summary>
        public override void Dispose()
        {
            if(_hudBroadcaster != null)
            {
                _hudBroadcaster.OnBonusChestRecived -= OnBonusChestRecived;
            }

            _window.Dispose();
            _window = null;
        }

        public void OpenWindow()
        {
            if(_window == null)
            {
                return;
            }

            Log.Info("[ChestOpenerProject]::Open Chest Window");
            _window.Openindow();
        }

        public void CloseWindow()
        {
            if (_window == null)
            {
                return;
            }

            Log.Info("[ChestOpenerProject]::Close Chest Window");
            _window.CloseWindow();
        }

        public void OnBonusChestRecived(List<BonusItem> bonusItems)
        {
            if(_window == null)
            {
                return;
            }

            _window.Update(bonusItems);
        }
    }

    public class ChestsManagerOnline : ChestsManager
    {
        /// <summary>
        /// Artikul type id that marks an artikul as a chest; slots pointing at other types are
        /// still listed but get no chest data.
        /// </summary>
        private const int ChestArtikulTypeId = 5;

        AdsManager adsManager_;
        IConnectionOnline connectionOnline_;
        HttpSessionOnline httpSessionOnline_;

        protected override bool IsAdAvailable()
        {
            return adsManager_.IsAdAvailable();
        }

        public override void Dispose()
        {
            base.Dispose();
            connectionOnline_.SyncPlayerResponseRecieved -= HandleSync;
            httpSessionOnline_.StartChestResponseReceived -= OnStartChestResponse;
            httpSessionOnline_.OpenChestResponseReceived -= OnOpenChestResponse;
        }

        public override void Init()
        {
            base.Init();
            SingletonManager.Get(out connectionOnline_);
            SingletonManager.Get(out httpSessionOnline_);
            SingletonManager.Get(out adsManager_);

            connectionOnline_.SyncPlayerResponseRecieved += HandleSync;

            httpSessionOnline_.StartChestResponseReceived += OnStartChestResponse;
            httpSessionOnline_.OpenChestResponseReceived += OnOpenChestResponse;
        }

        protected override void SendOpenAssassinsChest()
        {
            httpSessionOnline_.SendOpenAssassinsChest();
        }

        protected override void SendOpenChest(int slotId, int boostPrice)
        {
            httpSessionOnline_.SendOpenChest(slotId, boostPrice);
        }

        protected override void SendStartChest(int slotId)
        {
            httpSessionOnline_.SendStartChest(slotId);
        }

        /// <summary>
        /// Replaces the whole RewardChests list from the slot messages and sets the player's reward
        /// counter to 0. Empty slots, with artikulId 0, are skipped.
        /// </summary>
        private void FillRewardChests(ChestSlotsMessage[] chestSlotMessages)
        {
            MyPlayerManager myPlayerManager = SingletonManager.Get<MyPlayerManager>();
            myPlayerManager.model.reward = 0;
            RewardChests = new List<RewardChest>();
            foreach (var slot in chestSlotMessages)
            {
                if (slot.artikulId == 0) continue;
                RewardChest chest = new RewardChest();
                chest.slotId = slot.slotId;
                chest.artikulId = slot.artikulId;
                chest.startTime = (int)slot.startTime;
                chest.type = RewardChestType.Normal;
                if (GameEngineContentMap.Artikuls.TryGetValue(chest.artikulId, out var artikul) && artikul.type_id == ChestArtikulTypeId)
                {
                    chest.artikul = artikul;
                    chest.timeToOpen = artikul.chest_open_time;
                    chest.boostPrice = artikul.chest_boost_price;
                    chest.bonusId = artikul.chest_bonus_id;
                    chest.itemName = artikul.title;
                    chest.iconPath = artikul.GetFullLargeIconPath();

                    // The model loads asynchronously, so SetChestModel runs through the callback,
                    // which may be after the window has already been refreshed below.
                    getSetFileManager.GetModel(out chest.fileHolder, artikul.model_id, () =>
                    {
                        SetChestModel(chest);
                    });
                }
                else
                {
                    // The chest is still added after this error, but only with its slot id,
                    // artikul id, start time and type.
                    Log.Error("No chest artikul with id:" + chest.artikulId);
                }

                RewardChests.Add(chest);
            }

            // Count, window slots and chest state are refreshed only after the full list is built.
            DataStorage.rewardChestsCount = RewardChests.Count;
            chestsWindow.FillRewardChestSlots();
            UpdateChests();
        }

        private void HandleSync(RemoteMessageEventArgs args)
        {
            SyncMessage syncMessage = args.remoteMessage as SyncMessage;

            if (syncMessage != null && syncMessage.player != null)
            {
                if (syncMessage.player.chestSlots != null)
                {
                    FillRewardChests(syncMessage.player.chestSlots);
                }

                // Called for every sync that carries a player, even when it has no chest slots.
                HandlePlayerSync(syncMessage.player);
            }
        }

        /// <summary>
        /// Hook for subclasses to read the rest of the player sync; empty here.
        /// </summary>
        protected virtual void HandlePlayerSync(PlayerSyncMessage message)
        {

        }

        private void OnStartChestResponse(RemoteMessageEventArgs args)
        {
            ChestStartResponse startChestResponseMessage = args.remoteMessage as ChestStartResponse;

            // Only the chest currently marked as opening gets the server's start time, narrowed
            // from the message's value to int.
            if (startChestResponseMessage != null && OpeningChest != null)
                OpeningChest.startTime = (int)startChestResponseMessage.startTime;
        }

        private void OnOpenChestResponse(RemoteMessageEventArgs args)
        {
            // Any open response removes the opened chest; the response content is not read.
            RemoveOpenedChest();
        }
    }
}
