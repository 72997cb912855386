/*
 * Keeps the local player's crystal and game-money totals in step with the server by listening to
 * connection, session and shop responses that carry money data. OnDataLoaded resolves the four
 * services from SingletonManager and attaches one handler per event, and Dispose detaches the same
 * set. Each handler casts the incoming message to the response type it expects. If the cast
 * succeeds, it passes the message's money array to UpdateMoneyLua or UpdateMoneySocket. Both of
 * those write absolute values into the shared MyPlayerManager model. Only the full player sync
 * clears crystals before applying the new values.
 */
using EvriNex.Player;
using CraftyNetworkEngine;
using UnityEngine;

namespace CraftyMultiplayerEngine
{
    public class NetworkMoneyManager : Singleton
    {
        /// <summary>
        /// The four service fields stay null until OnDataLoaded resolves them. Every handler and
        /// Dispose dereference them, so nothing here may run before OnDataLoaded.
        /// </summary>
        private IShopOnline shopOnline;
        private ISessionOnline sessionOnline_;
        private IConnectionOnline connectionOnline_;
        /// <summary>
        /// Owns the model whose CrystalsAmount and GameMoneyAmount are the only state this class
        /// changes.
        /// </summary>
        private MyPlayerManager playerDataManager_;

        public override void OnDataLoaded()
        {
            // The services must be resolved before the subscriptions below, because those
            // subscriptions dereference these fields.
            SingletonManager.Get(out shopOnline);
            SingletonManager.Get(out sessionOnline_);
            SingletonManager.Get(out connectionOnline_);
            SingletonManager.Get(out playerDataManager_);
            
            connectionOnline_.SyncPlayerResponseRecieved += HandleSyncPlayerResponseRecieved;
            sessionOnline_.PurchaseResponseReceived += HandlePurchaseResponseReceived;
            sessionOnline_.LevelupRecieved += HandleLevelupRecieved;
            sessionOnline_.OpenChestResponseReceived += HandleOpenChestReceived;
            sessionOnline_.OpenAssassinsChestResponseReceived += HandleOpenAssassinsChestReceived;
            sessionOnline_.OpenAdsChestResponseReceived += HandleOpenAdsChestReceived;
            sessionOnline_.AdRewardResponseReceived += HandleAdRewardReceived;
            sessionOnline_.RateResponseReceived += HandleRateResponseReceived;
            sessionOnline_.DailyBonusChestOpenResponseReceived += HandleDailyBonusChestOpenResponseReceived;
            sessionOnline_.WearLevelupRecieved += HandleWearLevelupRecieved;
            // The winstreak chest event is reached through the concrete HttpSessionOnline type
            // rather than ISessionOnline. It is therefore attached only when the session is that
            // type, and Dispose repeats the same check so attach and detach stay paired.
            if (sessionOnline_ is CraftyNetworkEngine.Broad.HttpSessionOnline)
            {
                CraftyNetworkEngine.Broad.HttpSessionOnline tmp = sessionOnline_ as CraftyNetworkEngine.Broad.HttpSessionOnline;
                tmp.OpenWinstreakChestResponseReceived += HandleOpenWinstreakChestResponseReceived;
            }
            shopOnline.BuyArticulReceived += HandleBuyArticulReceived;
            shopOnline.UpgradeArticulReceived += HandleUpgradeArticulReceived;
            shopOnline.BuyHideVoxelReceived += HandleBuyHideVoxelReceived;
            shopOnline.AdViewReceived += HandleAdViewReceived;
            shopOnline.BuyEnergyReceived += HandleBuyEnergyReceived;
            shopOnline.BuyPromptsReceived += HandleBuyPromptsReceived;
            shopOnline.BuySkinReceived += HandleBuySkinReceived;
            shopOnline.BuySlotsKitResponseReceived += HandleBuySlotsKitResponseReceived;
            sessionOnline_.OnGotchaOpenResponseReceived += HandleGotchaOpenResponseReceived;
            sessionOnline_.OnBuyStarterpackResponseReceived += HandleBuyStarterpackResponseReceived;
        }

        /// <summary>
        /// The Lua-only handlers below all follow the same pattern. An `as` cast yields null for a
        /// null message or one of another type, so such an event is ignored and the totals stay as
        /// they were.
        /// </summary>
        private void HandleOpenWinstreakChestResponseReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedData = args.remoteMessage as RemoteData.Lua.WinstreakChestOpenResponse;
            if (recievedData != null)
            {
                UpdateMoneyLua(recievedData.moneyUpdate);
            }
        }

        private void HandleBuySlotsKitResponseReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedData = args.remoteMessage as RemoteData.Lua.BuySlotsKitResponse;
            if (recievedData != null)
            {
                UpdateMoneyLua(recievedData.moneyUpdate);
            }
        }

        private void HandleBuySkinReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedData = args.remoteMessage as RemoteData.Lua.BuySkinResponse;
            if (recievedData != null)
            {
                UpdateMoneyLua(recievedData.moneyUpdate);
            }
        }

        private void HandleLevelupRecieved(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            RemoteData.Lua.LevelupMessage recievedData = args.remoteMessage as RemoteData.Lua.LevelupMessage;
            if (recievedData != null)
            {
                UpdateMoneyLua(recievedData.moneyUpdate);
            }
        }

        private void HandleBuyPromptsReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedData = args.remoteMessage as RemoteData.Lua.BuyPromptResponse;
            if (recievedData != null)
            {
                UpdateMoneyLua(recievedData.moneyUpdate);
            }
        }

        private void HandleBuyEnergyReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedData = args.remoteMessage as RemoteData.Lua.BuyEnergyResponse;
            if (recievedData != null)
            {
                UpdateMoneyLua(recievedData.moneyUpdate);
            }
        }

        private void HandleAdViewReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedData = args.remoteMessage as RemoteData.Lua.AdViewResponse;
            if (recievedData != null)
            {
                UpdateMoneyLua(recievedData.moneyUpdate);
            }
        }

        private void HandlePurchaseResponseReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var purchaseResponse = args.remoteMessage as RemoteData.Lua.PurchaseResponse;
            if (purchaseResponse != null)
            {
                UpdateMoneyLua(purchaseResponse.moneyUpdate);
            }
        }

        private void HandleOpenChestReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var chestResponse = args.remoteMessage as RemoteData.Lua.ChestOpenResponse;
            if (chestResponse != null)
            {
                UpdateMoneyLua(chestResponse.moneyUpdate);
            }
        }

        private void HandleOpenAssassinsChestReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var chestResponse = args.remoteMessage as RemoteData.Lua.AssassinChestOpenResponse;
            if (chestResponse != null)
            {
                UpdateMoneyLua(chestResponse.moneyUpdate);
            }
        }
        
        private void HandleRateResponseReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            RemoteData.Lua.AppRatingResponse ratingResponse = args.remoteMessage as RemoteData.Lua.AppRatingResponse;
            if (ratingResponse != null)
            {
                UpdateMoneyLua(ratingResponse.moneyUpdate);
            }
        }

        private void HandleOpenAdsChestReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var chestResponse = args.remoteMessage as RemoteData.Lua.AdChestOpenResponse;
            if (chestResponse != null)
            {
                UpdateMoneyLua(chestResponse.moneyUpdate);
            }
        }

        private void HandleAdRewardReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var response = args.remoteMessage as RemoteData.Lua.AdRewardResponse;
            if (response != null)
            {
                UpdateMoneyLua(response.moneyUpdate);
            }
        }

        /// <summary>
        /// Shop responses may arrive in either transport format. The message is tried as the Socket
        /// type first, then as the Lua type, and at most one branch runs. If neither matches, the
        /// totals are left untouched.
        /// </summary>
        private void HandleBuyArticulReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedDataSocket = args.remoteMessage as RemoteData.Socket.BuyArtikulResponse;
            var recievedDataLua = args.remoteMessage as RemoteData.Lua.BuyArtikulResponse;
            if (recievedDataSocket != null)
            {
                UpdateMoneySocket(recievedDataSocket.moneyUpdate);
            }
            else if (recievedDataLua != null)
            {
                UpdateMoneyLua(recievedDataLua.moneyUpdate);
            }
        }
        
        /// <summary>
        /// Uses the same Socket-first, then Lua dispatch as HandleBuyArticulReceived.
        /// </summary>
        private void HandleUpgradeArticulReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedDataSocket = args.remoteMessage as RemoteData.Socket.UpgradeArtikulResponse;
            var recievedDataLua = args.remoteMessage as RemoteData.Lua.UpgradeArtikulResponse;
            if (recievedDataSocket != null)
            {
                UpdateMoneySocket(recievedDataSocket.moneyUpdate);
            }
            else if (recievedDataLua != null)
            {
                UpdateMoneyLua(recievedDataLua.moneyUpdate);
            }
        }


        /// <summary>
        /// Uses the same Socket-first, then Lua dispatch as HandleBuyArticulReceived.
        /// </summary>
        private void HandleBuyHideVoxelReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedDataSocket = args.remoteMessage as RemoteData.Socket.BuyHideVoxelResponse;
            var recievedDataLua = args.remoteMessage as RemoteData.Lua.BuyHideVoxelResponse;
            if (recievedDataSocket != null)
            {
                UpdateMoneySocket(recievedDataSocket.moneyUpdate);
            }
            else if (recievedDataLua != null)
            {
                UpdateMoneyLua(recievedDataLua.moneyUpdate);
            }
        }

        /// <summary>
        /// Accepts both sync formats. The Socket form carries its money array at top level, while
        /// the Lua form carries it under player.
        /// </summary>
        private void HandleSyncPlayerResponseRecieved(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            RemoteData.Socket.PlayerSyncMessage recievedDataSocket = args.remoteMessage as RemoteData.Socket.PlayerSyncMessage;
            RemoteData.Lua.SyncMessage recievedDataLua = args.remoteMessage as RemoteData.Lua.SyncMessage;
            // A full sync resets crystals to 0 before applying the list, and this happens even
            // when the message matches neither format. For example, a list holding only {type 2,
            // 500} leaves crystals at 0 and game money at 500. Game money itself is not reset, so
            // it keeps its old value when the list has no type-2 entry.
            playerDataManager_.model.CrystalsAmount = 0;
            if (recievedDataSocket != null)
            {
                UpdateMoneySocket(recievedDataSocket.money);
            }
            else if (recievedDataLua != null)
            {
                UpdateMoneyLua(recievedDataLua.player.money);
            }
        }
        
        private void HandleDailyBonusChestOpenResponseReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedDataLua = args.remoteMessage as RemoteData.Lua.DailyBonusChestOpenResponse;
            if (recievedDataLua != null)
            {
                UpdateMoneyLua(recievedDataLua.moneyUpdate);
            }
        }
        
        private void HandleWearLevelupRecieved(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            // This handler uses a direct cast where the others use `as`. A message of another type
            // therefore throws InvalidCastException instead of being skipped, and the null check
            // only catches a null message.
            var recievedDataLua = (RemoteData.Lua.WearLevelupMessage) args.remoteMessage;
            if (recievedDataLua != null)
            {
                UpdateMoneyLua(recievedDataLua.moneyUpdate);
            }
        }
        
        private void HandleGotchaOpenResponseReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedData = args.remoteMessage as RemoteData.Lua.GotchaOpenResponse;
            if (recievedData != null)
            {
                UpdateMoneyLua(recievedData.moneyUpdate);
            }
        }
        
        private void HandleBuyStarterpackResponseReceived(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            var recievedData = args.remoteMessage as RemoteData.Lua.BuyStarterpackResponse;
            if (recievedData != null)
            {
                UpdateMoneyLua(recievedData.moneyUpdate);
            }
        }

        /// <summary>
        /// Applies absolute totals, not deltas. moneyType 1 sets CrystalsAmount, 2 sets
        /// GameMoneyAmount, and any other code is skipped. Entries apply in array order, so a
        /// repeated type ends at its last value. For example, [{1, 40}, {2, 900}, {1, 35}] leaves
        /// crystals at 35 and game money at 900. A null array changes nothing, and an empty one
        /// loops zero times.
        /// </summary>
        private void UpdateMoneySocket(RemoteData.Socket.MoneyUpdateMessage[] moneyUpdateMessages)
        {
            if (moneyUpdateMessages != null)
            {
                for (int i = 0; i < moneyUpdateMessages.Length; i++)
                {
                    RemoteData.Socket.MoneyUpdateMessage msg = moneyUpdateMessages[i];
                    if (msg.moneyType == 1)
                    {
                        playerDataManager_.model.CrystalsAmount = msg.money;
                    }
                    else if (msg.moneyType == 2)
                    {
                        playerDataManager_.model.GameMoneyAmount = msg.money;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors UpdateMoneySocket for the Lua element type, with the same type codes, the same
        /// last-entry-wins order and the same null handling.
        /// </summary>
        private void UpdateMoneyLua(RemoteData.Lua.MoneyUpdateMessage[] moneyUpdateMessages)
        {
            if (moneyUpdateMessages != null)
            {
                for (int i = 0; i < moneyUpdateMessages.Length; i++)
                {
                    RemoteData.Lua.MoneyUpdateMessage msg = moneyUpdateMessages[i];
                    if (msg.moneyType == 1)
                    {
                        playerDataManager_.model.CrystalsAmount = msg.money;
                    }
                    else if (msg.moneyType == 2)
                    {
                        playerDataManager_.model.GameMoneyAmount = msg.money;
                    }
                }
            }
        }
        
        /// <summary>
        /// Detaches each handler attached in OnDataLoaded, using the same HttpSessionOnline check
        /// for the winstreak event. Called before OnDataLoaded has resolved the fields, it would
        /// throw NullReferenceException.
        /// </summary>
        public override void Dispose()
        {
            connectionOnline_.SyncPlayerResponseRecieved -= HandleSyncPlayerResponseRecieved;
            sessionOnline_.PurchaseResponseReceived -= HandlePurchaseResponseReceived;
            sessionOnline_.LevelupRecieved -= HandleLevelupRecieved;
            sessionOnline_.OpenChestResponseReceived -= HandleOpenChestReceived;
            sessionOnline_.OpenAssassinsChestResponseReceived -= HandleOpenAssassinsChestReceived;
            sessionOnline_.OpenAdsChestResponseReceived -= HandleOpenAdsChestReceived;
            sessionOnline_.AdRewardResponseReceived -= HandleAdRewardReceived;
            sessionOnline_.RateResponseReceived -= HandleRateResponseReceived;
            sessionOnline_.DailyBonusChestOpenResponseReceived -= HandleDailyBonusChestOpenResponseReceived;
            sessionOnline_.WearLevelupRecieved -= HandleWearLevelupRecieved;
            if (sessionOnline_ is CraftyNetworkEngine.Broad.HttpSessionOnline)
            {
                CraftyNetworkEngine.Broad.HttpSessionOnline tmp = sessionOnline_ as CraftyNetworkEngine.Broad.HttpSessionOnline;
                tmp.OpenWinstreakChestResponseReceived -= HandleOpenWinstreakChestResponseReceived;
            }
            shopOnline.BuyArticulReceived -= HandleBuyArticulReceived;
            shopOnline.UpgradeArticulReceived -= HandleUpgradeArticulReceived;
            shopOnline.BuyHideVoxelReceived -= HandleBuyHideVoxelReceived;
            shopOnline.AdViewReceived -= HandleAdViewReceived;
            shopOnline.BuyEnergyReceived -= HandleBuyEnergyReceived;
            shopOnline.BuyPromptsReceived -= HandleBuyPromptsReceived;
            shopOnline.BuySkinReceived -= HandleBuySkinReceived;
            shopOnline.BuySlotsKitResponseReceived -= HandleBuySlotsKitResponseReceived;
            sessionOnline_.OnGotchaOpenResponseReceived -= HandleGotchaOpenResponseReceived;
            sessionOnline_.OnBuyStarterpackResponseReceived -= HandleBuyStarterpackResponseReceived;
        }
    }
}
