/*
 * Sends the game's session requests to the server through the inherited Send and raises one of the
 * public events when each typed response comes back. Callers subscribe to an event, then call the
 * matching Send method. Alongside these requests it keeps the session alive by pinging. Init
 * listens for the player-sync response from the connection singleton, which starts a repeating
 * timer whose interval OnDataLoaded reads from the PvP settings, and an application-focus event
 * sends an extra ping. Dispose stops the timer so pinging can be started again later.
 */
using System;
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using CraftyMultiplayerEngine;

namespace CraftyNetworkEngine.Broad
{
    /// <summary>
    /// Each Send pairs a command with the event raised for its typed response. Apart from timer
    /// pings, all requests use silent false.
    /// </summary>
    public class HttpSessionOnline : HttpOnlineManagerApi, ISessionOnline, ISingleton
    {
        /// <summary>
        /// Each event is passed to Send as its delegate value at the moment of the call. Handlers
        /// added after a request is sent are not part of that request's callback, and with no
        /// handlers the value passed is null.
        /// </summary>
        public event Action<RemoteMessageEventArgs> PvpInstanceEnter;
        public event Action<RemoteMessageEventArgs> PvpCheckReceived;
        public event Action<RemoteMessageEventArgs> LevelupRecieved;
        public event Action<RemoteMessageEventArgs> MaintenanceCheckReceived;
        public event Action<RemoteMessageEventArgs> PurchaseResponseReceived;
        public event Action<RemoteMessageEventArgs> StartChestResponseReceived;
        public event Action<RemoteMessageEventArgs> OpenChestResponseReceived;
        public event Action<RemoteMessageEventArgs> OpenAssassinsChestResponseReceived;
        public event Action<RemoteMessageEventArgs> OpenAdsChestResponseReceived;
        public event Action<RemoteMessageEventArgs> AdRewardResponseReceived;
        public event Action<RemoteMessageEventArgs> RateResponseReceived;
        public event Action<RemoteMessageEventArgs> PvpInfoReceived;
        public event Action<RemoteMessageEventArgs> OfferStartResponseReceived;
        public event Action<RemoteMessageEventArgs> DailyBonusChestOpenResponseReceived;
        public event Action<RemoteMessageEventArgs> OpenWinstreakChestResponseReceived;
        public event Action<RemoteMessageEventArgs> WearLevelupRecieved;
        public event Action<RemoteMessageEventArgs> OnGotchaOpenResponseReceived;
        public event Action<RemoteMessageEventArgs> OnUserValidateResponseReceived;
        public event Action<RemoteMessageEventArgs> OnGetSalesResponseReceived;
        public event Action<RemoteMessageEventArgs> OnGetStarterpackResponseReceived;
        public event Action<RemoteMessageEventArgs> OnBuyStarterpackResponseReceived;

        /// <summary>
        /// Ping period taken from the PvP settings in OnDataLoaded; it stays 0 until then.
        /// </summary>
        private int pingTimeInterval_;
        /// <summary>
        /// Null while no pinging is active. StartPinging creates it only once, and Dispose resets
        /// it to null.
        /// </summary>
        private UnityTimer pingTimer_;

        /// <summary>
        /// Resolved in Init; its player-sync response is what starts pinging.
        /// </summary>
        private IConnectionOnline connection_;

        public override void Init()
        {
            // Base setup runs before the connection singleton is resolved and subscribed to.
            base.Init();

            SingletonManager.Get<IConnectionOnline>(out connection_);
            connection_.SyncPlayerResponseRecieved += HandleSyncPlayerResponseRecieved;
        }

        private void HandleSyncPlayerResponseRecieved(RemoteMessageEventArgs obj)
        {
            // Called on every sync response. Repeated calls are harmless because StartPinging
            // creates its timer only once.
            StartPinging();
        }

        public override void OnDataLoaded()
        {
            // StartPinging reads this when it builds the timer, so the configured interval only
            // takes effect if data was loaded before the first sync response.
            pingTimeInterval_ = MultiplayerContentMap.PvpSettings.pingTimeInterval;

            UnityEvent unityEvent;
            unityEvent = SingletonManager.Get<UnityEvent>();
            unityEvent.Subscribe(UnityEventType.ApplicationFocus, HandleFocus);
        }

        void HandleFocus()
        {
            // Pings with silent false whenever the focus event fires, independently of the timer.
            SendPing(false);
        }

        public void StartPinging()
        {
            if (pingTimer_ == null)
            {
                // The interval is fixed at construction, so a later change to pingTimeInterval_
                // does not reach an existing timer.
                pingTimer_ = new UnityTimer(pingTimeInterval_, true, false);
                pingTimer_.repeat = true;
                pingTimer_.Completeted += SendPing;

                // The first ping goes out at once with silent false. The timer's later pings use
                // the parameterless overload and so are silent.
                SendPing(false);
            }
        }


        public override void Dispose()
        {
            if (pingTimer_ != null)
            {
                // Unsubscribing before Stop and nulling the field lets a later StartPinging build
                // a fresh timer without a leftover handler on the old one.
                pingTimer_.Completeted -= SendPing;
                pingTimer_.Stop();
                pingTimer_ = null;
            }
            
        }

        /// <summary>
        /// Matches the timer's Completeted signature, which takes no arguments, and forwards with
        /// silent true.
        /// </summary>
        void SendPing()
        {
            SendPing(true);    
        }

        void SendPing(bool silent)
        {
            var command = new RemoteData.Broad.PingLuaCommand();
            Send(command, silent: silent);
        }

        public void SendPvpEnterByIsland(int islandId, bool comeback, bool force)
        {
            var command = new RemoteData.Broad.PvpEntryLuaCommand(islandId);
            // Flags are set to 1 only when true. When false they keep whatever the command's
            // constructor gave them.
            if (comeback)
            {
                command.comeback = 1;
            }
            if (force)
            {
                command.force = 1;
            }
            Send<RemoteData.Broad.PvpEntryResponse>(command, PvpInstanceEnter, silent: false);
        }
        
        public void SendPvpEnterByMode(int modeId)
        {
            // Uses the same command type and event as the island entry, built with the mode id and
            // a null second argument; comeback and force are not set.
            Send<RemoteData.Broad.PvpEntryResponse>(new RemoteData.Broad.PvpEntryLuaCommand(modeId, null), PvpInstanceEnter, silent: false);
        }

        public void SendPvpCheck()
        {
            Send<RemoteData.Broad.PvpCheckMessage>(new RemoteData.Broad.PvpCheckLuaCommand(), PvpCheckReceived, silent: false);
        }

        public void SendPvpInfo()
        {
            Send<RemoteData.Broad.PvpInfoResponse>(new RemoteData.Broad.PvpInfoLuaCommand(), PvpInfoReceived, silent: false);
        }

        public void SendLevelUp()
        {
            Send<RemoteData.Lua.LevelupMessage>(new RemoteData.Lua.LevelupLuaCommand(), LevelupRecieved, silent: false);
        }

        public void SendWearLevelUp()
        {
            Send<RemoteData.Lua.WearLevelupMessage>(new RemoteData.Lua.WearLevelupLuaCommand(), WearLevelupRecieved, silent: false);
        }

        public void SendMaintenanceCheck()
        {
            Send<RemoteData.Lua.MaintenanceCheckResponse>(new RemoteData.Lua.MaintenanceCheckLuaCommand(), MaintenanceCheckReceived, silent: false);
        }

        public void SendRate(bool forever, int rate = 0)
        {
            // Rate 0 means the player declined. SendRate(true) sends a refusal with 1 and
            // SendRate(false) one with 0, while SendRate(false, 4) sends a rating of 4 and ignores
            // forever.
            if (rate == 0)
            {
                Send<RemoteData.Lua.AppRatingResponse>(new RemoteData.Lua.AppRatingRefusalLuaCommand(forever ? 1 : 0), RateResponseReceived, silent: false);
            }
            else
            {
                Send<RemoteData.Lua.AppRatingResponse>(new RemoteData.Lua.AppRatingLuaCommand(rate), RateResponseReceived, silent: false);
            }
        }

        public void SendStartChest(int slotId)
        {
            Send<RemoteData.Lua.ChestStartResponse>(new RemoteData.Lua.ChestStartLuaCommand(slotId), StartChestResponseReceived, silent: false);
        }

        public void SendOpenAssassinsChest()
        {
            Send<RemoteData.Lua.AssassinChestOpenResponse>(new RemoteData.Lua.AssassinChestOpenLuaCommand(), OpenAssassinsChestResponseReceived, silent: false);
        }
        
        public void SendOpenWinstreakChest(int stage)
        {
            Send<RemoteData.Lua.WinstreakChestOpenResponse>(new RemoteData.Lua.WinstreakChestOpenLuaCommand(stage), OpenWinstreakChestResponseReceived, silent: false);
        }

        public void SendOpenAdsChest(int number)
        {
            Send<RemoteData.Lua.AdChestOpenResponse>(new RemoteData.Lua.AdChestOpenLuaCommand(number), OpenAdsChestResponseReceived, silent: false);
        }
        
        public void SendAdReward()
        {
            Send<RemoteData.Lua.AdRewardResponse>(new RemoteData.Lua.AdRewardLuaCommand(), AdRewardResponseReceived, silent: false);
        }

        public void SendOpenChest(int slotId, int money = 0)
        {
            var command = new RemoteData.Lua.ChestOpenLuaCommand(slotId);
            // Money is only written when positive, so 0 or a negative value leaves the command's
            // default.
            if (money > 0)
            {
                command.money = money;
            }
            Send<RemoteData.Lua.ChestOpenResponse>(command, OpenChestResponseReceived, silent: false);
        }
        
        public void SendPurchaseRequest(int id, string pf, string udid, string orderId, string inapp, string commonInapp, string currency, double price, int money, string signature, string purchaseData, int? notFromStore)
        {
            // The constructor takes a fixed 1 just before money. notFromStore and signature are
            // set on the command afterwards, and notFromStore may stay null.
            var purchase = new RemoteData.Lua.PurchaseLuaCommand(id, pf, udid, orderId, inapp, commonInapp, currency, price, 1, money, purchaseData);
            purchase.notFromStore = notFromStore;
            purchase.signature = signature;
            Send<RemoteData.Lua.PurchaseResponse>(purchase, PurchaseResponseReceived, silent: false);
        }

        public void SendOfferStart(string inappId)
        {
            var command = new RemoteData.Lua.OfferStartLuaCommand(inappId);
            Send<RemoteData.Lua.OfferStartResponse>(command, OfferStartResponseReceived, silent: false);
        }

        public void SendDailyBonusChestOpen()
        {
            Send<RemoteData.Lua.DailyBonusChestOpenResponse>(new RemoteData.Lua.DailyBonusChestOpenLuaCommand(), DailyBonusChestOpenResponseReceived, silent: false);
        }

        public void SendGotchaOpen(int gotchaId)
        {
            Send<RemoteData.Lua.GotchaOpenResponse>(new RemoteData.Lua.GotchaOpenLuaCommand(gotchaId), OnGotchaOpenResponseReceived, silent: false);
        }
        
        public void SendUserValidate()
        {
            Send<RemoteData.Lua.UserValidateResponse>(new RemoteData.Lua.UserValidateLuaCommand(), OnUserValidateResponseReceived, silent: false);
        }
        
        public void SendGetSales()
        {
            Send<RemoteData.Lua.GetSalesResponse>(new RemoteData.Lua.GetSalesLuaCommand(), OnGetSalesResponseReceived, silent: false);
        }

        public void SendGetStarterpacks()
        {
            // The fight-end count is read from the persisted user stats at call time and sent with
            // the request.
            PersistanceUserStat persistanceUserStat;
            PersistanceManager.Get(out persistanceUserStat);
            var fightEndCount = persistanceUserStat.fightEndCount;
            
            Send<RemoteData.Lua.GetStarterpacksResponse>(new RemoteData.Lua.GetStarterpacksLuaCommand(fightEndCount), OnGetStarterpackResponseReceived, silent: false);
        }

        public void SendStarterpackShowTime(int starterpackId)
        {
            // The response goes to a no-op handler, so no event is raised for it.
            Send<RemoteData.Lua.SetFirstShowStarterpackTimeResponse>(new RemoteData.Lua.SetFirstShowStarterpackTimeLuaCommand(starterpackId), (x) => {}, silent: false);
        }

        public void SendBuyStarterpack(int starterpackId, int showTime)
        {
            Send<RemoteData.Lua.BuyStarterpackResponse>(new RemoteData.Lua.BuyStarterpackLuaCommand(starterpackId, showTime), OnBuyStarterpackResponseReceived, silent: false);
        }

    }
}
