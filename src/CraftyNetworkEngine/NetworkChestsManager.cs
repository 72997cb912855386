/*
 * Turns the bonus-item payloads of purchase and chest-opening responses into BonusItem lists and
 * passes them to the HUD broadcaster. OnDataLoaded gets the shop, HTTP session and broadcaster
 * singletons and subscribes five handlers. Dispose removes the same five, so it needs OnDataLoaded
 * to have filled the fields first, or it throws NullReferenceException. Each handler casts the
 * message with "as" and ignores any other type. Only the purchase handler accepts both the Lua and
 * the Socket response; the four chest handlers accept only their Lua types.
 */
namespace CraftyNetworkEngine
{
    using EvriNex;
    using EvriNex.Chests;
    using EvriNex.Content;
    using CraftyNetworkEngine.Broad;
    using RemoteData.Lua;
    using RemoteData.Socket;
    using System;
    using System.Collections.Generic;

    public class NetworkChestsManager : Singleton
    {
        private IShopOnline shopOnline_;
        private ChestOpener chestOpener_;
        private HttpSessionOnline httpSessionOnline_;
        private GameEngineHudBroadcaster _hudBroadcaster;

        public override void Dispose()
        {
            this.httpSessionOnline_.OpenAssassinsChestResponseReceived -= this.OnOpenAssassinsChestResponse;
            this.httpSessionOnline_.OpenAdsChestResponseReceived -= this.OnOpenAdsChestResponse;
            this.httpSessionOnline_.OpenChestResponseReceived -= this.OnOpenChestResponse;
            this.httpSessionOnline_.DailyBonusChestOpenResponseReceived -= this.OnDailyBonusChestOpenResponseReceived;
            this.shopOnline_.BuyArticulReceived -= this.OnBuyArtikulReceived;
        }

        public override void OnDataLoaded()
        {
            SingletonManager.Get<IShopOnline>(out this.shopOnline_);
            SingletonManager.Get<ChestOpener>(out this.chestOpener_);
            SingletonManager.Get<HttpSessionOnline>(out this.httpSessionOnline_);
            SingletonManager.Get<GameEngineHudBroadcaster>(out this._hudBroadcaster);
            this.shopOnline_.BuyArticulReceived += this.OnBuyArtikulReceived;
            this.httpSessionOnline_.OpenChestResponseReceived += this.OnOpenChestResponse;
            this.httpSessionOnline_.OpenAssassinsChestResponseReceived += this.OnOpenAssassinsChestResponse;
            this.httpSessionOnline_.OpenAdsChestResponseReceived += this.OnOpenAdsChestResponse;
            this.httpSessionOnline_.DailyBonusChestOpenResponseReceived += this.OnDailyBonusChestOpenResponseReceived;
        }

        private void OnBuyArtikulReceived(RemoteMessageEventArgs obj)
        {
            // The Lua form is tried first, and the Socket form only when that cast gives null. A
            // message that matches neither type is dropped, and the HUD is never called.
            RemoteData.Lua.BuyArtikulResponse remoteMessage = obj.remoteMessage as RemoteData.Lua.BuyArtikulResponse;
            if (remoteMessage != null)
            {
                this.ReadBonusItems(remoteMessage.bonusItems);
            }
            else
            {
                RemoteData.Socket.BuyArtikulResponse response2 = obj.remoteMessage as RemoteData.Socket.BuyArtikulResponse;
                if (response2 != null)
                {
                    this.ReadBonusItems(response2.bonusItems);
                }
            }
        }

        private void OnOpenAdsChestResponse(RemoteMessageEventArgs args)
        {
            // Any message that is not the Lua ad-chest response is ignored silently; the assassin,
            // regular and daily-bonus chest handlers below follow the same pattern with their own
            // Lua types.
            RemoteData.Lua.AdChestOpenResponse remoteMessage = args.remoteMessage as RemoteData.Lua.AdChestOpenResponse;
            if (remoteMessage != null)
            {
                this.ReadBonusItems(remoteMessage.bonusItems);
            }
        }

        private void OnOpenAssassinsChestResponse(RemoteMessageEventArgs args)
        {
            RemoteData.Lua.AssassinChestOpenResponse remoteMessage = args.remoteMessage as RemoteData.Lua.AssassinChestOpenResponse;
            if (remoteMessage != null)
            {
                this.ReadBonusItems(remoteMessage.bonusItems);
            }
        }

        private void OnOpenChestResponse(RemoteMessageEventArgs args)
        {
            RemoteData.Lua.ChestOpenResponse remoteMessage = args.remoteMessage as RemoteData.Lua.ChestOpenResponse;
            if (remoteMessage != null)
            {
                this.ReadBonusItems(remoteMessage.bonusItems);
            }
        }

        private void OnDailyBonusChestOpenResponseReceived(RemoteMessageEventArgs args)
        {
            RemoteData.Lua.DailyBonusChestOpenResponse remoteMessage = args.remoteMessage as RemoteData.Lua.DailyBonusChestOpenResponse;
            if (remoteMessage != null)
            {
                this.ReadBonusItems(remoteMessage.bonusItems);
            }
        }

        /// <summary>
        /// A null array still leads to a HUD call with an empty list, so the broadcaster is
        /// notified even when the server sent no bonuses. Each message maps typeId, field, value
        /// and value2. The last two BonusItem arguments are fixed for every item.
        /// </summary>
        private void ReadBonusItems(RemoteData.Socket.BonusItemMessage[] bonusItems)
        {
            List<BonusItem> bonuses = new List<BonusItem>();
            if (bonusItems != null)
            {
                foreach (RemoteData.Socket.BonusItemMessage message in bonusItems)
                {
                    // Items keep the server's order, and duplicates are passed through as separate
                    // entries.
                    bonuses.Add(new BonusItem(message.typeId, message.field, message.value, message.value2, 0, string.Empty));
                }
            }
            this._hudBroadcaster.HandleBonusChestRecived(bonuses);
        }

        /// <summary>
        /// This overload does the same mapping as the Socket one. The compile-time type of the
        /// array passed in decides which of the two runs.
        /// </summary>
        private void ReadBonusItems(RemoteData.Lua.BonusItemMessage[] bonusItems)
        {
            List<BonusItem> bonuses = new List<BonusItem>();
            if (bonusItems != null)
            {
                foreach (RemoteData.Lua.BonusItemMessage message in bonusItems)
                {
                    bonuses.Add(new BonusItem(message.typeId, message.field, message.value, message.value2, 0, string.Empty));
                }
            }
            this._hudBroadcaster.HandleBonusChestRecived(bonuses);
        }
    }
}
