/*
 * Connects the local inventory and loot systems to the craft and environment online services in
 * both directions. Outgoing, slot moves, swaps and selection changes, plus loot drop, move and
 * take events, become server requests. Incoming, the server's swap and move replies are parsed
 * back as slot kits, a full player sync rebuilds the slots and the local player model, and
 * voxel-destroy responses spawn loot. OnDataLoaded has to run before Dispose, since Dispose uses
 * the fields it fills.
 */
namespace CraftyNetworkEngine
{
    using SolleTo.Infrastructure;
    using EvriNex;
    using EvriNex.Content;
    using EvriNex.Infrastructure;
    using EvriNex.Logic;
    using EvriNex.Managers;
    using EvriNex.Models;
    using EvriNex.Player;
    using CraftyNetworkEngine.BattleStats;
    using CraftyVoxelEngine;
    using RemoteData.Lua;
    using RemoteData.Socket;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class NetworkCraftManager : Singleton
    {
        private IEnviromentOnline enviromentOnline_;
        private ICraftOnline craftOnline_;
        private IConnectionOnline connectionOnline_;
        private SlotManager slotManager_;
        private IAuthOnline sessionOnline_;
        private GameEngineBindings gameEngineBindings_;
        private LootManager lootManager_;
        private CameraManager cameraManager_;
        private MyPlayerManager myPlayerManager_;
        private TimeManager timeManager_;

        /// <summary>
        /// Removes exactly the nine handlers that OnDataLoaded adds. If lootManager_ or the other
        /// fields are still unset, this throws NullReferenceException.
        /// </summary>
        public override void Dispose()
        {
            this.lootManager_.LootStatusChanged -= this.HandleLootStatusChanged;
            this.enviromentOnline_.SpawnLoot -= this.HandleSpawnLoot;
            this.connectionOnline_.SyncPlayerResponseRecieved -= this.HandleSyncPlayerResponseRecieved;
            this.slotManager_.OnDropItemToLoot -= this.DropItemToLoot;
            this.slotManager_.SlotContentsSwapped -= this.SwapSlots;
            this.slotManager_.SlotContentsMoved -= this.MoveSlots;
            this.slotManager_.OnActiveSlotChanged -= this.SlotChanged;
            this.craftOnline_.MoveSlotResponceReceived -= this.OnMoveSlotResponceReceived;
            this.craftOnline_.SwapSlotResponceReceived -= this.OnSwapSlotResponceReceived;
        }

        public override void OnDataLoaded()
        {
            SingletonManager.Get<IConnectionOnline>(out this.connectionOnline_);
            SingletonManager.Get<IAuthOnline>(out this.sessionOnline_);
            SingletonManager.Get<IEnviromentOnline>(out this.enviromentOnline_);
            SingletonManager.Get<ICraftOnline>(out this.craftOnline_);
            SingletonManager.Get<SlotManager>(out this.slotManager_);
            SingletonManager.Get<GameEngineBindings>(out this.gameEngineBindings_);
            SingletonManager.Get<CameraManager>(out this.cameraManager_);
            SingletonManager.Get<MyPlayerManager>(out this.myPlayerManager_);
            SingletonManager.Get<TimeManager>(out this.timeManager_);
            // LootManager comes from GameEngineBindings rather than from SingletonManager, so
            // GameEngineBindings has to be resolved on an earlier line.
            this.lootManager_ = this.gameEngineBindings_.LootManager;
            this.lootManager_.LootStatusChanged += this.HandleLootStatusChanged;
            this.enviromentOnline_.SpawnLoot += this.HandleSpawnLoot;
            this.connectionOnline_.SyncPlayerResponseRecieved += this.HandleSyncPlayerResponseRecieved;
            this.slotManager_.OnDropItemToLoot += this.DropItemToLoot;
            this.slotManager_.SlotContentsSwapped += this.SwapSlots;
            this.slotManager_.SlotContentsMoved += this.MoveSlots;
            this.slotManager_.OnActiveSlotChanged += this.SlotChanged;
            this.craftOnline_.MoveSlotResponceReceived += this.OnMoveSlotResponceReceived;
            this.craftOnline_.SwapSlotResponceReceived += this.OnSwapSlotResponceReceived;
        }

        /// <summary>
        /// Both casts run up front, and the Lua slot kit is used when present; a message of neither
        /// type changes nothing. The move response below works the same way.
        /// </summary>
        private void OnSwapSlotResponceReceived(RemoteMessageEventArgs obj)
        {
            RemoteData.Lua.SlotSwapResponse remoteMessage = obj.remoteMessage as RemoteData.Lua.SlotSwapResponse;
            RemoteData.Socket.SlotSwapResponse response2 = obj.remoteMessage as RemoteData.Socket.SlotSwapResponse;
            if (remoteMessage != null)
            {
                this.slotManager_.ParseSlotsKits(remoteMessage.slotsKit);
            }
            else if (response2 != null)
            {
                this.slotManager_.ParseSlotsKits(response2.slotsKit);
            }
        }

        private void OnMoveSlotResponceReceived(RemoteMessageEventArgs obj)
        {
            RemoteData.Lua.SlotMoveResponse remoteMessage = obj.remoteMessage as RemoteData.Lua.SlotMoveResponse;
            RemoteData.Socket.SlotMoveResponse response2 = obj.remoteMessage as RemoteData.Socket.SlotMoveResponse;
            if (remoteMessage != null)
            {
                this.slotManager_.ParseSlotsKits(remoteMessage.slotsKit);
            }
            else if (response2 != null)
            {
                this.slotManager_.ParseSlotsKits(response2.slotsKit);
            }
        }

        /// <summary>
        /// Slots are cleared before the message type is checked, so a message that is neither form
        /// leaves the inventory empty without a refill.
        /// </summary>
        private void HandleSyncPlayerResponseRecieved(RemoteMessageEventArgs args)
        {
            RemoteData.Socket.PlayerSyncMessage remoteMessage = args.remoteMessage as RemoteData.Socket.PlayerSyncMessage;
            RemoteData.Lua.SyncMessage syncMessage = args.remoteMessage as RemoteData.Lua.SyncMessage;
            Log.Info("NetworkCraftManager: HandleSyncPlayerResponseRecieved");
            SlotLogic.ClearSlots(this.slotManager_.slots);
            if (remoteMessage != null)
            {
                if (remoteMessage.slots != null)
                {
                    // Update events are suppressed while each slot is written, then reported once
                    // through ReportAnySlotChanged, so listeners see one change instead of one per
                    // slot. A slot with tmp above 0 is marked temporary.
                    SlotLogic.SupressUpdateEvents(true);
                    foreach (RemoteData.Socket.SlotMessage slot in remoteMessage.slots)
                    {
                        SlotLogic.SetSlot(this.slotManager_.slots, slot.slotId, (ushort) slot.artikulId, slot.count, slot.wear, slot.tmp > 0);
                    }
                    SlotLogic.SupressUpdateEvents(false);
                    SlotLogic.ReportAnySlotChanged();
                }
                this.slotManager_.ParseSlotsKits(remoteMessage.slotsKit);
                // main, expLevel and wearExpLevel are read at index 0. Each must hold at least one
                // entry, or the handler throws before PlayerSlotsSynchronized is reached.
                this.myPlayerManager_.model.SkinId = remoteMessage.main[0].skinId;
                PlayerExpLevelUtility.SetLevel(this.myPlayerManager_.model, remoteMessage.expLevel[0].level);
                RemoteData.Socket.PlayerSyncExperienceMessage wearExpLevel = remoteMessage.wearExpLevel[0];
                PlayerExpLevelUtility.SetWearLevel(this.myPlayerManager_.model, wearExpLevel.level, wearExpLevel.exp);
                if (remoteMessage.common != null)
                {
                    // The start time is updated only when common is present. serverTime is cast to
                    // int.
                    this.timeManager_.SetStartTime((int) remoteMessage.common.serverTime);
                }
                // PlayerSlotsSynchronized is called last in both branches, after the slots, kits,
                // skin and levels are in place.
                this.slotManager_.PlayerSlotsSynchronized();
            }
            else if (syncMessage != null)
            {
                SolleTo.Content.ContentManager manager;
                SingletonManager.Get<SolleTo.Content.ContentManager>(out manager);
                // Only the Lua branch records the server deploy version in ContentManager, and it
                // does so before touching the slots.
                manager.ServerDeployVersion = syncMessage.deployVersion;
                RemoteData.Lua.PlayerSyncMessage player = syncMessage.player;
                if (player.slots != null)
                {
                    SlotLogic.SupressUpdateEvents(true);
                    foreach (RemoteData.Lua.SlotMessage slot in player.slots)
                    {
                        SlotLogic.SetSlot(this.slotManager_.slots, slot.slotId, (ushort) slot.artikulId, slot.count, slot.wear, slot.tmp > 0);
                    }
                    SlotLogic.SupressUpdateEvents(false);
                    SlotLogic.ReportAnySlotChanged();
                }
                this.slotManager_.ParseSlotsKits(player.slotsKit);
                // The current kit comes from the Main property, while the skin, name and flags
                // read main[0] directly.
                this.myPlayerManager_.model.CurrentSlotsKit = player.Main.curSlotKitId;
                this.myPlayerManager_.model.SkinId = player.main[0].skinId;
                RemoteData.Lua.PlayerSyncExperienceMessage expLevel = player.expLevel[0];
                // Only the Lua branch copies the current and accumulated experience before setting
                // the level. The Socket branch sets the level alone.
                this.myPlayerManager_.model.ExpCurrent = expLevel.exp;
                this.myPlayerManager_.model.ExpAcc = expLevel.expAcc;
                PlayerExpLevelUtility.SetLevel(this.myPlayerManager_.model, expLevel.level);
                RemoteData.Lua.PlayerSyncExperienceMessage wearExpLevel = player.wearExpLevel[0];
                PlayerExpLevelUtility.SetWearLevel(this.myPlayerManager_.model, wearExpLevel.level, wearExpLevel.exp);
                PlayerSkinsManager skinsManager;
                PlayerNicknameManager nicknameManager;
                // The nickname and the available-skin list are applied only when both managers are
                // registered. Without them, the SkinId set just above still stands.
                if (SingletonManager.TryGet<PlayerSkinsManager>(out skinsManager) && SingletonManager.TryGet<PlayerNicknameManager>(out nicknameManager))
                {
                    nicknameManager.SetNickname(player.main[0].name);
                    this.myPlayerManager_.model.SkinId = player.main[0].skinId;
                    // Each SkinsMessage is reduced to its skinId, and the same array feeds both
                    // SetAvailableSkins and FillSkinIds.
                    int[] availabelSkins = player.skins.ExtractArray<RemoteData.Lua.SkinsMessage, int>(skin => skin.skinId);
                    skinsManager.SetAvailableSkins(availabelSkins);
                    skinsManager.FillSkinIds(availabelSkins);
                }
                if (player.common != null)
                {
                    this.timeManager_.SetStartTime((int) player.common.serverTime);
                    // The byte cast keeps only the low 8 bits of userFlags before the IS_PAYER bit
                    // is tested.
                    this.myPlayerManager_.model.IsPayer = BitMath.GetBit((byte) player.common.userFlags, PLAYERINFO_FLAG.IS_PAYER);
                }
                // Admin status can only go from false to true here. Once DataStorage.isAdmin is
                // set, later syncs never clear it.
                if (!DataStorage.isAdmin)
                {
                    bool bit = BitMath.GetBit((byte) player.main[0].flags, PLAYERFLAG.ADMIN);
                    DataStorage.isAdmin = bit;
                }
                this.myPlayerManager_.model.lastTimePay = (long) Convert.ToUInt64(syncMessage.lastPayment);
                this.slotManager_.PlayerSlotsSynchronized();
            }
        }

        private void HandleSpawnLoot(RemoteMessageEventArgs args)
        {
            // This is a hard cast, so any message other than VoxelDestroyResponse throws. When
            // lootList is present the single loot field is ignored; otherwise that one loot is
            // spawned if it is non-null.
            RemoteData.Socket.VoxelDestroyResponse remoteMessage = (RemoteData.Socket.VoxelDestroyResponse) args.remoteMessage;
            if (remoteMessage.lootList == null)
            {
                RemoteData.Socket.LootMessage loot = remoteMessage.loot;
                if (loot != null)
                {
                    // Loot is temporary when the server version is below 2 or its tmp flag is 1.
                    // Its position is shifted by half a unit on each axis, so (3,4,5) becomes
                    // (3.5,4.5,5.5). The server's lootId becomes the final argument.
                    bool isTemp = (this.sessionOnline_.ServerVersion < 2) || (loot.tmp == 1);
                    this.lootManager_.SpawnLoot((ushort) loot.artikulId, loot.ToVector3() + (Vector3.one * 0.5f), null, null, loot.count, false, true, 0, isTemp, new int?(loot.lootId));
                }
            }
            else
            {
                for (int i = 0; i < remoteMessage.lootList.Length; i++)
                {
                    RemoteData.Socket.LootMessage loot = remoteMessage.lootList[i];
                    bool isTemp = (this.sessionOnline_.ServerVersion < 2) || (loot.tmp == 1);
                    this.lootManager_.SpawnLoot((ushort) loot.artikulId, loot.ToVector3() + (Vector3.one * 0.5f), null, null, loot.count, false, true, 0, isTemp, new int?(loot.lootId));
                }
            }
        }

        /// <summary>
        /// Local moves and swaps are forwarded unchanged. The server's replies return through
        /// OnMoveSlotResponceReceived and OnSwapSlotResponceReceived.
        /// </summary>
        private void MoveSlots(object sender, SlotMoveArgs e)
        {
            this.craftOnline_.SendMoveSlot(e.SlotFrom, e.SlotTo, e.Artikul, e.Count);
        }

        private void SwapSlots(object sender, SlotSwapArgs e)
        {
            this.craftOnline_.SendSwapSlot(e.SlotFrom, e.SlotTo);
        }

        private void SlotChanged()
        {
            // The selection is sent by slot name, so SelectedSlot must be non-null when this event
            // fires.
            this.craftOnline_.SendSelectSlot(this.slotManager_.SelectedSlot.name);
        }

        private void DropItemToLoot(object sender, DropItemToLootArgs e)
        {
            Transform transform = this.cameraManager_.Transform;
            // A drop from the player appears 3 units ahead of the camera: a camera at (0,1,0)
            // facing +z gives (0,1,3). Other drops use the position carried by the event.
            Vector3 position = !e.IsDropFromPlayer ? e.Position : (transform.position + (transform.forward * 3f));
            // The final id argument is null here, while HandleSpawnLoot passes the server's
            // lootId.
            this.lootManager_.SpawnLoot(e.ArticulId, position, e.FromRef, null, e.Count, e.IsDropFromCraft, false, 0, false, null);
        }

        private void HandleLootStatusChanged(object sender, LootEventArgs e)
        {
            SlotData data;
            LootItem loot = e.loot;
            LootEventType type = e.type;
            // Only Spawned, MoveLoot and TakeLoot are reported. Any other event type returns
            // without sending anything.
            if (type != LootEventType.Spawned)
            {
                switch (type)
                {
                    case LootEventType.MoveLoot:
                        // A move sends the loot's current transform position together with its id.
                        this.enviromentOnline_.SendMoveLoot(loot.articulId, loot.GameObject.transform.position, loot.Id);
                        return;

                    case LootEventType.TakeLoot:
                        // On a successful add, the pickup sound plays and the server is told which
                        // slot received the item. If the item does not fit, nothing is sent.
                        if (this.slotManager_.TryAddToPanelOrBackpack(e.loot.articulId, loot.count, out data, loot.isTemp, 0, true))
                        {
                            EvriNex.Managers.TakeLootSoundProvider.PlayTakeLootSound();
                            this.enviromentOnline_.SendTakeLootAndPutToSlot(loot.articulId, loot.Id, data.name, loot.count);
                        }
                        return;
                }
                return;
            }
            // Spawned loot without a source voxel is reported as a drop, unless it came from
            // crafting or has spawnForUnet set. Loot with a voxel key reports the voxel's
            // destruction and the drop in one request.
            if (!loot.sourceVoxelGlobalKey.HasValue)
            {
                if ((!loot.spawnFromCraft && !loot.spawnForUnet))
                {
                    this.enviromentOnline_.SendDropLoot(loot.idFrom, loot.articulId, loot.count, loot.GameObject.transform.position, loot.Id);
                }
            }
            else
            {
                this.enviromentOnline_.SendDestroyVoxelAndDropLoot(loot.sourceVoxelGlobalKey.Value, loot.articulId, loot.GameObject.transform.position, loot.Id);
            }
        }
    }
}
