/*
 * Connects the shop and inventory HUDs to the online shop and session services, and applies the
 * server's answers to the player's slots and skins. A buy, upgrade or kit purchase from a HUD is
 * first checked against the player's money: if it is affordable a request goes to the server, and
 * if not the bank opens for the missing currency. Server responses arrive as
 * RemoteMessageEventArgs and are cast to a Lua or socket response type. Their slot updates pass
 * through UpdateSlotsLua or UpdateSlotsSocket into SetSlot, which writes each slot in the slot
 * manager. Init must run before OnLogicLoaded, because every subscription uses the services Init
 * resolves, and Dispose removes the same subscriptions.
 */
using System;
using System.Linq;
using Content;
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Chests;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Logic;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using CraftyNetworkEngine;
using Extensions;
using Game.Gui;
using Game.Banking;

namespace CraftyMultiplayerEngine
{
    public class NetworkShopManager : Singleton
    {
        #region Dependencies
        private MyPlayerManager playerDataManager_;
        private IShopOnline shopOnline_;
        private ISessionOnline sessionOnline_;
        private SlotManager slotManager_;
        private ChestOpener chestOpener_;
        private GameEngineBindings gameEngineBindings_;
        private PlayerSkinsManager playerSkinsManager_;

        #endregion

        /// <summary>
        /// One-shot callback stored by SendActiveKitChange; the select-kit response handler invokes
        /// it and then clears it, so each stored callback runs for at most one response.
        /// </summary>
        private event Action _onActiveKitChanged;


        /// <summary>
        /// Resolves every dependency from SingletonManager; all handlers and HUD hooks below
        /// dereference these fields, so this must run before OnLogicLoaded.
        /// </summary>
        public override void Init()
        {
            SingletonManager.Get(out shopOnline_);
            SingletonManager.Get(out playerDataManager_);
            SingletonManager.Get(out slotManager_);
            SingletonManager.Get(out gameEngineBindings_);
            SingletonManager.Get(out sessionOnline_);
            SingletonManager.Get(out chestOpener_);
            SingletonManager.Get(out playerSkinsManager_);
        }

        public override void OnLogicLoaded()
        {
            // Removing this handler first means a retry never stacks a second Activated handler;
            // it is added back only in the else branch below, when the shop HUD is still missing.
            gameEngineBindings_.Activated -= OnLogicLoaded;

            IShopHud shopHud;
            // Shop and session responses are wired only once the shop HUD can be found; until then
            // the method waits for the engine's next Activated event and runs again.
            if (GuiModuleHolder.TryGet(out shopHud))
            {
                shopOnline_.BuyArticulReceived += HandleBuyArticulReceived;
                shopOnline_.UpgradeArticulReceived += HandleUpgradeArticulReceived;
                shopOnline_.BuyHideVoxelReceived += HandleBuyHideVoxelReceived;
                shopOnline_.BuySlotsKitResponseReceived += HandleOnBuySlotsKitResponseReceived;
                shopOnline_.SelectKitResponseReceived += HandleOnSelectKitResponseReceived;
                sessionOnline_.PurchaseResponseReceived += HandlePurchaseResponseReceived;
                sessionOnline_.OpenChestResponseReceived += HandleOpenChestReceived;
                sessionOnline_.OpenAssassinsChestResponseReceived += HandleOpenAssassinsChestReceived;
                sessionOnline_.OpenAdsChestResponseReceived += HandleOpenAdsChestReceived;
                sessionOnline_.RateResponseReceived += HandleRateResponseReceived;
                sessionOnline_.OpenWinstreakChestResponseReceived += HandleWinstreakChestOpenResponseReceived;
                shopHud.OnBuy += BuyArtikul;
                shopHud.OnUpgrade += UpgradeArtikul;
                sessionOnline_.OnGotchaOpenResponseReceived += HandleGotchaOpenResponseReceived;
                sessionOnline_.OnBuyStarterpackResponseReceived += HandleBuyStarterpackResponseReceived;
            }
            else
                gameEngineBindings_.Activated += OnLogicLoaded;

            InventoryHudProject inventoryHudProject;

            if (GuiModuleHolder.TryGet(out inventoryHudProject))
            {
                // Unsubscribing before subscribing leaves exactly one handler on each inventory
                // HUD event, even when OnLogicLoaded runs several times through Activated retries.
                inventoryHudProject.OnActiveKitChanged -= InventoryHudOnOnActiveKitChanged;
                inventoryHudProject.OnBuyKit -= InventoryHudOnOnBuyKit;
                inventoryHudProject.OnActiveKitChanged += InventoryHudOnOnActiveKitChanged;
                inventoryHudProject.OnBuyKit += InventoryHudOnOnBuyKit;
            }
        }

        /// <summary>
        /// Selects the first slot unless the slot with index 0 is already selected, in which case
        /// nothing changes.
        /// </summary>
        public void ReselectSlotOnRespawn()
        {
            if (slotManager_.SelectedSlot == null || slotManager_.SelectedSlot.index != 0)
                slotManager_.SelectFirstSlot(true);
        }

        private void HandleOnBuySlotsKitResponseReceived(RemoteMessageEventArgs obj)
        {
            // A failed as-cast yields null, so messages of any other type are ignored here.
            var response = obj.remoteMessage as RemoteData.Lua.BuySlotsKitResponse;

            if (response != null)
            {
                // The current kit is stored before the kit list is parsed, and listeners are
                // notified last, so they see both values already updated.
                playerDataManager_.model.CurrentSlotsKit = response.currentSlotKit;
                slotManager_.ParseSlotsKits(response.slotsKit);
                SlotLogic.ReportActiveKitChanged();
            }
        }

        private void InventoryHudOnOnBuyKit()
        {
            // Picks the next kit to buy: take the highest owned kitId, then the ContentMap kit
            // with the smallest number above it. For example, owned kitIds 1 and 2 with content
            // numbers 1 to 4 give maxKit 2 and nextKit number 3. Max throws on an empty SlotsKits,
            // and First throws when no higher kit exists.
            int maxKit = slotManager_.SlotsKits.Max(data => data.kitId);
            var nextKit = ContentMap.SlotsKits.Where(pair => pair.Value.number > maxKit).OrderBy(pair => pair.Value.number).First().Value;

            // Only the price is checked here; the kit is added later, when
            // HandleOnBuySlotsKitResponseReceived applies the server's response.
            if (playerDataManager_.IsEnoughMoney(nextKit.money_type, nextKit.money))
            {
                shopOnline_.SendBuyKit();
            }
            else
            {
                BankController.ShowBankWith(nextKit.money_type);
            }
        }

        private void HandleOnSelectKitResponseReceived(RemoteMessageEventArgs obj)
        {
            // The same event can carry either a Lua or a socket response, so both casts are tried
            // and whichever one matches supplies the slot update.
            var luaResponse = obj.remoteMessage as RemoteData.Lua.SelectSlotsKitResponse;
            var socketResponse = obj.remoteMessage as RemoteData.Socket.SelectSlotsKitResponse;
            if (luaResponse != null)
                UpdateSlotsLua(luaResponse.slotUpdate);
            else if (socketResponse != null)
                UpdateSlotsSocket(socketResponse.slotUpdate);
            else
                Log.Error("SelectKit Response without slot update");

            // Runs even when neither type matched, after the error has been logged.
            SlotLogic.ReportActiveKitChanged();

            // Notifies the caller of SendActiveKitChange, then clears the field so a later
            // select-kit response does not call the same callback again.
            _onActiveKitChanged.SafeInvoke();
            _onActiveKitChanged = null;

        }

        /// <summary>
        /// Choosing a kit in the HUD only sends the request; the slots change when
        /// HandleOnSelectKitResponseReceived processes the response.
        /// </summary>
        private void InventoryHudOnOnActiveKitChanged(int kitId)
        {
            shopOnline_.SendSelectKit(kitId);
        }

        /// <summary>
        /// Overwrites any callback still pending from an earlier call, so only the most recent
        /// caller is notified.
        /// </summary>
        public void SendActiveKitChange(int kitId, Action OnActiveKitChanged)
        {
            _onActiveKitChanged = OnActiveKitChanged;
            InventoryHudOnOnActiveKitChanged(kitId);
        }

        /// <summary>
        /// Returns true once the request is sent, not when the purchase succeeds; the new slot
        /// contents arrive later through HandleBuyArticulReceived. When money is short it opens the
        /// bank for that currency and returns false.
        /// </summary>
        public bool BuyArtikul(ShopItemsEntries shopItem, bool swap)
        {
            if (playerDataManager_.IsEnoughMoney(shopItem.money_type, shopItem.money_cnt))
            {
                // Articles whose type_id is 5 also have a chest created and opened locally, before
                // the buy request goes out.
                if (shopItem.artikul.type_id == 5)
                {
                    chestOpener_.CreateAndOpenChest(shopItem.artikul);
                }

                // The swap flag is sent to the server as the integer 1 or 0.
                shopOnline_.SendBuyArtikul(shopItem.artikulId, shopItem.entity_cnt, swap ? 1 : 0);

                return true;
            }
            else
            {
                Log.Info("NetworkShopManager::BuyArtikul not enough money for {0}", shopItem.artikulId);
                BankController.ShowBankWith(shopItem.money_type);
                return false;
            }
        }

        /// <summary>
        /// Follows the same pattern as BuyArtikul but checks the upgrade price; the result is
        /// applied by HandleUpgradeArticulReceived.
        /// </summary>
        public bool UpgradeArtikul(ShopItemsEntries shopItem)
        {
            if (playerDataManager_.IsEnoughMoney(shopItem.upgrade.money_type, shopItem.upgrade.money_cnt))
            {
                shopOnline_.SendUpgradeArtikul(shopItem.artikulId);

                return true;
            }
            else
            {
                Log.Info("NetworkShopManager::UpgradeArtikul not enough money for {0}", shopItem.artikulId);
                BankController.ShowBankWith(shopItem.upgrade.money_type);

                return false;
            }
        }

        /// <summary>
        /// This handler and the purchase, assassin-chest, ad-chest, winstreak and rating handlers
        /// share one pattern: accept only their Lua response type, ignore anything else, and apply
        /// its slotUpdate.
        /// </summary>
        private void HandleOpenChestReceived(RemoteMessageEventArgs args)
        {
            var messageData = args.remoteMessage as RemoteData.Lua.ChestOpenResponse;
            if (messageData != null)
                UpdateSlotsLua(messageData.slotUpdate);
        }

        private void HandlePurchaseResponseReceived(RemoteMessageEventArgs args)
        {
            var messageData = args.remoteMessage as RemoteData.Lua.PurchaseResponse;
            if (messageData != null)
                UpdateSlotsLua(messageData.slotUpdate);
        }

        private void HandleOpenAssassinsChestReceived(RemoteMessageEventArgs args)
        {
            var messageData = args.remoteMessage as RemoteData.Lua.AssassinChestOpenResponse;

            if (messageData != null)
                UpdateSlotsLua(messageData.slotUpdate);
        }

        private void HandleOpenAdsChestReceived(RemoteMessageEventArgs args)
        {
            var messageData = args.remoteMessage as RemoteData.Lua.AdChestOpenResponse;

            if (messageData != null)
                UpdateSlotsLua(messageData.slotUpdate);
        }

        private void HandleWinstreakChestOpenResponseReceived(RemoteMessageEventArgs args)
        {
            var messageData = args.remoteMessage as RemoteData.Lua.WinstreakChestOpenResponse;

            if (messageData != null)
                UpdateSlotsLua(messageData.slotUpdate);
        }

        /// <summary>
        /// Tries the Lua response type first and falls back to the socket type; a message matching
        /// neither is ignored.
        /// </summary>
        private void HandleBuyArticulReceived(RemoteMessageEventArgs obj)
        {
            var luaResponse = obj.remoteMessage as RemoteData.Lua.BuyArtikulResponse;

            if (luaResponse != null)
            {
                Log.Temp(luaResponse);

                UpdateSlotsLua(luaResponse.slotUpdate);
            }
            else
            {
                var socketResponse = obj.remoteMessage as RemoteData.Socket.BuyArtikulResponse;
                if (socketResponse != null)
                {
                    UpdateSlotsSocket(socketResponse.slotUpdate);
                }
            }
        }

        private void HandleUpgradeArticulReceived(RemoteMessageEventArgs obj)
        {
            var luaResponse = obj.remoteMessage  as RemoteData.Lua.UpgradeArtikulResponse;
            
            if (luaResponse != null)
            {
                Log.Temp(luaResponse);

                UpdateSlotsLua(luaResponse.slotUpdate);
            }
            else
            {
                var socketResponse = obj.remoteMessage as RemoteData.Socket.UpgradeArtikulResponse;
                if (socketResponse != null)
                {
                    UpdateSlotsSocket(socketResponse.slotUpdate);
                }
            }
            
        }

        private void HandleBuyHideVoxelReceived(RemoteMessageEventArgs obj)
        {
            var luaResponse = obj.remoteMessage as RemoteData.Lua.BuyHideVoxelResponse;
            if (luaResponse != null)
            {

            }
            else
            {
                var socketResponse = obj.remoteMessage as RemoteData.Socket.BuyHideVoxelResponse;
                if (socketResponse != null)
                {

                }
            }
        }

        private void HandleRateResponseReceived(RemoteMessageEventArgs args)
        {
            var res = args.remoteMessage as RemoteData.Lua.AppRatingResponse;
            if (res != null) UpdateSlotsLua(res.slotUpdate);
        }

        /// <summary>
        /// Gotcha and starter-pack responses update both the slots and the player's available
        /// skins.
        /// </summary>
        private void HandleGotchaOpenResponseReceived(RemoteMessageEventArgs args)
        {
            var res = args.remoteMessage as RemoteData.Lua.GotchaOpenResponse;
            if (res != null)
            {
                UpdateSlotsLua(res.slotUpdate);
                UpdateSkinsLua(res.skinUpdate);
            }
        }

        private void HandleBuyStarterpackResponseReceived(RemoteMessageEventArgs args)
        {
            var res = args.remoteMessage as RemoteData.Lua.BuyStarterpackResponse;
            if (res != null)
            {
                UpdateSlotsLua(res.slotUpdate);
                UpdateSkinsLua(res.skinUpdate);
            }
        }

        /// <summary>
        /// A null array is ignored; entries are applied in order, so if two entries name the same
        /// slot the later one wins.
        /// </summary>
        private void UpdateSlotsLua(SlotUpdateMessage[] slotUpdate)
        {
            if (slotUpdate != null)
            {
                for (var i = 0; i < slotUpdate.Length; i++)
                {
                    var ev = slotUpdate[i];
                    SetSlot(ev.slotId, ev.artikulId, ev.count, ev.wear);
                }
            }
        }
        /// <summary>
        /// Works like UpdateSlotsLua but takes the socket message type; unlike the Lua version it
        /// is public.
        /// </summary>
        public void UpdateSlotsSocket(RemoteData.Socket.SlotUpdateMessage[] slotUpdate)
        {
            if (slotUpdate != null)
            {
                for (var i = 0; i < slotUpdate.Length; i++)
                {
                    var ev = slotUpdate[i];
                    SetSlot(ev.slotId, ev.artikulId, ev.count, ev.wear);
                }
            }
        }

        /// <summary>
        /// A slot name that SlotLogic cannot find is skipped silently.
        /// </summary>
        private void SetSlot(string slotId, int articulId, int count, int wear)
        {
            SlotData slot;
            if (SlotLogic.GetSlotByName(slotManager_.slots, slotId, out slot))
            {
                // The cast keeps only the low 16 bits of articulId, so article ids must fit in a
                // ushort; for example 65536 would become 0.
                SlotLogic.SetSlot(slot, (ushort)articulId, count, wear, false, 0, 0);
                // Ammo is refilled on every slot update.
                SlotLogic.SetSlotFullAmmo(slot);
                // Reselects only when the updated slot is the selected one, so the active
                // selection picks up the slot's new contents.
                if (slotManager_.SelectedSlot != null && slotManager_.SelectedSlot.name == slotId)
                    slotManager_.ReselectSlot();
            }
        }

        /// <summary>
        /// A null or empty update leaves the skins unchanged; otherwise the skin ids are collected
        /// into an array and passed to SetAvailableSkins in one call.
        /// </summary>
        private void UpdateSkinsLua(RemoteData.Lua.SkinUpdateMessage[] responseSkinUpdate)
        {
            if (responseSkinUpdate == null || responseSkinUpdate.Length == 0)
                return;
            int[] skinIds = new int[responseSkinUpdate.Length];
            for (int i = 0; i < responseSkinUpdate.Length; i++)
            {
                skinIds[i] = responseSkinUpdate[i].skinId;

            }
            playerSkinsManager_.SetAvailableSkins(skinIds);
        }

        #region Dispose

        /// <summary>
        /// Mirrors OnLogicLoaded: it removes handlers only from HUD modules that can still be
        /// found.
        /// </summary>
        public override void Dispose()
        {
            IShopHud shopHud;

            if (GuiModuleHolder.TryGet(out shopHud))
            {
                shopOnline_.BuyArticulReceived -= HandleBuyArticulReceived;
                shopOnline_.UpgradeArticulReceived -= HandleUpgradeArticulReceived;
                shopOnline_.BuyHideVoxelReceived -= HandleBuyHideVoxelReceived;
                shopOnline_.BuySlotsKitResponseReceived -= HandleOnBuySlotsKitResponseReceived;
                shopOnline_.SelectKitResponseReceived -= HandleOnSelectKitResponseReceived;
                sessionOnline_.OpenChestResponseReceived -= HandleOpenChestReceived;
                sessionOnline_.OpenAssassinsChestResponseReceived -= HandleOpenAssassinsChestReceived;
                sessionOnline_.RateResponseReceived -= HandleRateResponseReceived;
                sessionOnline_.OpenAdsChestResponseReceived -= HandleOpenAdsChestReceived;
                sessionOnline_.PurchaseResponseReceived -= HandlePurchaseResponseReceived;
                sessionOnline_.OpenWinstreakChestResponseReceived -= HandleWinstreakChestOpenResponseReceived;
                shopHud.OnBuy -= BuyArtikul;
                shopHud.OnUpgrade -= UpgradeArtikul;
                sessionOnline_.OnGotchaOpenResponseReceived -= HandleGotchaOpenResponseReceived;
                sessionOnline_.OnBuyStarterpackResponseReceived -= HandleBuyStarterpackResponseReceived;
            }

            InventoryHudProject inventoryHudProject;

            if (GuiModuleHolder.TryGet(out inventoryHudProject))
            {
                inventoryHudProject.OnActiveKitChanged -= InventoryHudOnOnActiveKitChanged;
                inventoryHudProject.OnBuyKit -= InventoryHudOnOnBuyKit;
            }
        }

        #endregion
    }
}
