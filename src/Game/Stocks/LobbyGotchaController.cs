/*
 * Keeps the state of the lobby gotcha: its content entry, current and opened bonus ids, available
 * count, and time left until finalTime. Data arrives from player sync messages, and from
 * gotcha-open replies through a cached response that callers apply with UpdateGotchaData(). Each
 * update refreshes the lobby widget, raises OnGotchaDataUpdate and restarts a repeating timer.
 * That timer counts the time left down and, once it has reached zero, adds one to the count. Init
 * subscribes to the connection, HTTP session, HUD, lobby and focus events; Dispose stops the timer
 * and removes the same subscriptions.
 */
using UnityEngine;

namespace Game.Stocks
{
    using System.Linq;
    using SolleTo.Infrastructure;
    using SolleTo.Utils;
    using EvriNex;
    using EvriNex.Infrastructure;
    using CraftyNetworkEngine;
    using CraftyNetworkEngine.Broad;

    public sealed class LobbyGotchaController : Singleton
    {
        //////////////////// Deps

        private IConnectionOnline _connectionOnline;
        private HttpSessionOnline _httpSessionOnline;
        private TimeManager _timeManager;
        private NotificationsManager _notificationsManager;
        private UnityEvent _unityEvent;
        private UnityTimer _timer;
        private HudStateSwitcher _hudStateSwitcher;
        private LobbyController _lobbyController;

        //////////////////// Data

        private global::Content.GotchaEntries _gotchaEntries;
        /// <summary>
        /// Stored and handed to listeners; data from sync messages always sets the opened id to 0.
        /// </summary>
        private int _currentBonusId;
        private int _openBonusId;
        /// <summary>
        /// Raised by one each time the countdown has run out.
        /// </summary>
        private int _countAvailableGotcha;
        /// <summary>
        /// Absolute finalTime, compared against TimeManager.CurrentTimestamp.
        /// </summary>
        private int _timeAvailableGotcha;
        /// <summary>
        /// finalTime minus the current timestamp, floored at 0; for example, finalTime 1000 gives
        /// 30 at timestamp 970 and 0 at 1010.
        /// </summary>
        private int _timeLeftAvailableGotcha;
        /// <summary>
        /// Set while a gotcha-open request is pending; it blocks further requests until an open
        /// response arrives.
        /// </summary>
        private bool _isSendGotchaOpen;
        /// <summary>
        /// Open response held until the public UpdateGotchaData() applies it and clears it.
        /// </summary>
        private RemoteData.Lua.GotchaOpenResponse _cacheResponse;
        private LobbyGotchaWidgetController _widgetGotchaController = new LobbyGotchaWidgetController();
        /// <summary>
        /// Five-argument delegate for OnGotchaDataUpdate; inside this class it hides the name
        /// Action, so OnBonusGotchaOpen names System.Action in full.
        /// </summary>
        public delegate void Action<T1, T2, T3, T4, T5>(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event Action<global::Content.GotchaEntries, int, int, int, int> OnGotchaDataUpdate = (gotchaData, currentBonusId, openBonusId, timeLeftAvailable, count) => { };
        public event System.Action<RemoteData.Lua.BonusItemMessage[]> OnBonusGotchaOpen = (bonusItems) => { };
        public Game.GameStates.LobbyCameraController LobbyCameraController { get; set; }

        //////////////////// Singleton

        public override void Init()
        {
            SingletonManager.Get(out _connectionOnline);
            SingletonManager.Get(out _httpSessionOnline);
            SingletonManager.Get(out _timeManager);
            SingletonManager.Get(out _notificationsManager);
            SingletonManager.Get(out _unityEvent);
            SingletonManager.Get(out _hudStateSwitcher);
            SingletonManager.Get(out _lobbyController);

            _hudStateSwitcher.Changed += OnHudSwitched;
            _connectionOnline.SyncPlayerResponseRecieved += OnSyncPlayer;
            _httpSessionOnline.OnGotchaOpenResponseReceived += OnGotchaOpen;
            _lobbyController.OnLobbySceneLoaded += OnLobbySceneLoaded;

            _unityEvent.Subscribe(UnityEventType.ApplicationFocus, OnFocusChanged);

            // Any pending lobby gotcha notification is cancelled at start-up; OnFocusChanged
            // schedules a new one.
            _notificationsManager.CancelLobbyGotchaNotification();
        }

        public override void Dispose()
        {
            // Stops the countdown, then removes each subscription added in Init.
            StopTimer();

            _hudStateSwitcher.Changed -= OnHudSwitched;
            _connectionOnline.SyncPlayerResponseRecieved -= OnSyncPlayer;
            _httpSessionOnline.OnGotchaOpenResponseReceived -= OnGotchaOpen;
            _lobbyController.OnLobbySceneLoaded -= OnLobbySceneLoaded;

            _unityEvent.Unsubscribe(UnityEventType.ApplicationFocus, OnFocusChanged);
        }

        //////////////////// Logic

        public void SendGotchaOpen()
        {
            // Nothing is sent before gotcha data exists or while an earlier request is still
            // unanswered.
            if (_gotchaEntries == null || _isSendGotchaOpen)
            {
                return;
            }

            _isSendGotchaOpen = true;

            _httpSessionOnline.SendGotchaOpen(_gotchaEntries.id);
        }

        private void OnGotchaOpen(RemoteMessageEventArgs args)
        {
            // The pending flag is cleared for every response, including malformed ones and those
            // for other gotchas.
            _isSendGotchaOpen = false;
            var response = args.remoteMessage as RemoteData.Lua.GotchaOpenResponse;

            if (response == null)
            {
                Log.Error("[LobbyGotchaController::OnGotchaOpen] gotcha open response error");

                return;
            }

            // Responses for another gotcha id are logged and ignored.
            if (_gotchaEntries == null || _gotchaEntries.id != response.gotchaId)
            {
                Log.Info("[LobbyGotchaController::OnGotchaOpen] gotcha open not lobby, lobby gotcha_id:{0}, resp gotcha_id:{1}", _gotchaEntries != null ? _gotchaEntries.id : 0, response.gotchaId);
                return;
            }

            // State is not updated here: the response is cached for UpdateGotchaData(), and
            // listeners first receive its bonus items.
            _cacheResponse = response;
            OnBonusGotchaOpen(response.bonusItems);
        }

        private void OnSyncPlayer(RemoteMessageEventArgs args)
        {
            var message = args.remoteMessage as RemoteData.Lua.SyncMessage;
            // The message, its player and the player's gotcha array must all be present.
            var isCanUpdate = message != null && message.player != null && message.player.gotcha != null;

            if (!isCanUpdate)
            {
                return;
            }

            UpdateGotchaData(message.player.gotcha);
        }

        private void OnFocusChanged()
        {
            // Runs on every focus event and passes the current time left; the handler receives no
            // focus flag.
            _notificationsManager.SetLobbyGotchaNotification(_timeLeftAvailableGotcha);
        }

        private void OnHudSwitched()
        {
            // 0 is passed when no entry is loaded.
            var gotchaId = _gotchaEntries != null ? _gotchaEntries.id : 0;

            _widgetGotchaController.OnHudSwitched(_hudStateSwitcher.SelectedType, gotchaId, _timeLeftAvailableGotcha);
        }

        private void OnLobbySceneLoaded()
        {
            // Without loaded data there is nothing to show on the widget.
            if (_gotchaEntries == null)
            {
                return;
            }

            _widgetGotchaController.Update(_gotchaEntries.id, _timeLeftAvailableGotcha);
        }

        //////////////////// Widget Logic

        public void InitGotchaWidget(UIWidget container, Game.GameStates.LobbyCameraController cameraController)
        {
            // The widget is only set up after gotcha data has arrived; otherwise the camera
            // controller is not stored either.
            if (_gotchaEntries == null)
            {
                return;
            }

            LobbyCameraController = cameraController;
            _widgetGotchaController.InitUIRoot(container, OnLobbyGotchaWidgetClick);
            _widgetGotchaController.Update(_gotchaEntries.id, _timeLeftAvailableGotcha);
        }

        public void PlayModelAnimation(string animation)
        {
            _widgetGotchaController.PlayAnimation(animation);
        }

        public string ModelAnimation()
        {
            return _widgetGotchaController.GetAnimationName();
        }

        private void OnLobbyGotchaWidgetClick()
        {
            // Listeners get the current data right after the HUD switch, then BlinkWhite runs with
            // 1.75f.
            var flashTime = 1.75f;

            _hudStateSwitcher.Switch(HudState.GACHA_WELCOME);
            OnGotchaDataUpdate(_gotchaEntries, _currentBonusId, _openBonusId, _timeLeftAvailableGotcha, _countAvailableGotcha);
            GuiModuleHolder.Get<MyPlayerWhiteBlinkController>().BlinkWhite(flashTime);
        }

        private void UpdateGotchaData(RemoteData.Lua.GotchaMessage[] gotchas)
        {
            if (gotchas == null || gotchas.Length == 0)
            {
                return;
            }

            // Only the entry whose gotchaId equals GotchaType.Lobby is used; 0 is passed as the
            // opened bonus id.
            var result = gotchas.FirstOrDefault(data => data.gotchaId == (int) GotchaType.Lobby);
            if (result == null)
            {
                return;
            }

            UpdateGotchaData(result.gotchaId, result.bonusId, 0, (int) result.finalTime, result.count);
        }

        public void UpdateGotchaData()
        {
            if (_cacheResponse == null)
            {
                Log.Info("[LobbyGotchaController::UpdateGotchaData] have no cached response!");

                return;
            }
            
            // The cache is cleared after use, so a second call only logs and returns.
            UpdateGotchaData(_cacheResponse.gotchaId, _cacheResponse.bonusId, _cacheResponse.bonusIdOpen, (int) _cacheResponse.finalTime, _cacheResponse.count);
            _cacheResponse = null;
        }

        private void UpdateGotchaData(int gotchaId, int currentBonusId, int openBonusId, int finalTime, int count)
        {
            // An id of 0 leaves all state unchanged.
            if (gotchaId == 0)
            {
                return;
            }

            // The content entry is looked up again only when the id changes.
            if (_gotchaEntries == null || _gotchaEntries.id != gotchaId)
            {
                global::Content.ContentMap.Gotcha.TryGetValue(gotchaId, out _gotchaEntries);
            }

            _currentBonusId = currentBonusId;
            _openBonusId = openBonusId;
            _countAvailableGotcha = count;
            _timeAvailableGotcha = finalTime;
            // Time left is floored at zero, so an already passed finalTime gives 0 and UpdateTimer
            // starts no timer.
            _timeLeftAvailableGotcha = Mathf.Max(0, _timeAvailableGotcha - _timeManager.CurrentTimestamp);

            Log.Info("Gotcha in lobby register, id:{0}, time:{1}, cnt:{2}", _gotchaEntries.id, _timeLeftAvailableGotcha, _countAvailableGotcha);

            _widgetGotchaController.Update(_gotchaEntries.id, _timeLeftAvailableGotcha);
            OnGotchaDataUpdate(_gotchaEntries, _currentBonusId, _openBonusId, _timeLeftAvailableGotcha, _countAvailableGotcha);

            // Replaces any running timer with one for the new time left.
            UpdateTimer();
        }

        private void UpdateTimer()
        {
            // The old timer is stopped and unsubscribed first, so at most one timer calls
            // OnCompleteTimer.
            StopTimer();

            if (_gotchaEntries == null || _timeLeftAvailableGotcha <= 0)
            {
                return;
            }

            // Repeating timer created with 1.0f; each completion calls OnCompleteTimer.
            _timer = new UnityTimer(1.0f, false, true);
            _timer.repeat = true;
            _timer.Completeted += OnCompleteTimer;
            _timer.Start();
        }

        private void OnCompleteTimer()
        {
            // While time remains, each tick recomputes it and notifies the widget and listeners; a
            // tick that finds 0 falls through.
            if (_timeLeftAvailableGotcha > 0)
            {
                _timeLeftAvailableGotcha = Mathf.Max(0, _timeAvailableGotcha - _timeManager.CurrentTimestamp);

                _widgetGotchaController.Update(_gotchaEntries.id, _timeLeftAvailableGotcha);
                OnGotchaDataUpdate(_gotchaEntries, _currentBonusId, _openBonusId, _timeLeftAvailableGotcha, _countAvailableGotcha);

                return;
            }

            // Runs on the tick after the time left reached 0. The count rises by one, and
            // finalTime 0 keeps the time left at 0, so UpdateTimer stops the timer without
            // restarting it. For example, with a count of 2, one tick recomputes 0 and the next
            // sets the count to 3 and ends the countdown.
            UpdateGotchaData(_gotchaEntries.id, _currentBonusId, _openBonusId, 0, ++_countAvailableGotcha);
        }

        private void StopTimer()
        {
            // Does nothing when no timer exists.
            if (_timer == null)
            {
                return;
            }

            _timer.Stop();
            _timer.Completeted -= OnCompleteTimer;
            _timer = null;
        }
    }
}
