/*
 * Fetches the player's current starterpack offer from the server, drives the lobby widget and the
 * sale popup, and runs a one-second timer that reports the time left. Init must run first, because
 * it creates both controllers and subscribes to server responses and focus changes. Inited then
 * requests the pack once a nickname exists. A get response resolves the pack in ContentMap,
 * computes _endTime, updates the widget, decides whether the popup is shown, starts the timer and
 * raises OnStarterpackReceived; failure paths raise Showed instead. A purchase or expiry sets
 * starterpack to null, and the next tick stops the timer and asks the server again.
 */
using System;
using Content;
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Managers;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Broad;
using RemoteData.Lua;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Stocks
{
    public class StarterpackController : Singleton
    {
        /// <summary>
        /// Compared with GameStateSwitcher.CurrentGameState in UpdatePopup to tell lobby visits
        /// from end-of-battle screens.
        /// </summary>
        private const int LobbyGameState = 1;
        private const int GameOverGameState = 16;
        private const int EndGameGameState = 256;

        /// <summary>
        /// Each event starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event Action<StarterpacksEntries> OnStarterpackReceived = (a) => { };
        public event Action<StarterpacksEntries, TimeSpan> OnTimerTick = (a, b) => { };
        public event Action Showed = () => { };

        public LobbyPopupStarterpackWidgetController popupController { get; private set; }
        public LobbyStarterpackWidgetController widgetController { get; private set; }
        public TimeSpan starterpackTimeLeft { get; private set; }
        /// <summary>
        /// A null starterpack means there is no active offer. The focus handler, the tick and
        /// CheckStarterpack all branch on this.
        /// </summary>
        public StarterpacksEntries starterpack;
        public int firstShowTime;

        private HttpSessionOnline _httpSeesionOnline;
        private UnityEvent _unityEvent;
        /// <summary>
        /// Set to DateTime.MaxValue for a pack with lifetime 0, so its time left never runs out.
        /// </summary>
        private DateTime _endTime;
        private NotificationsManager _notificationsManager;
        private LobbySaveData _saveData;
        private TimeManager _timeManager;
        private UnityTimer _timer;
        private PlayerNicknameManager _nicknameManager;

        public override void Init()
        {
            popupController = new LobbyPopupStarterpackWidgetController();
            widgetController = new LobbyStarterpackWidgetController();

            // A click on the widget reopens the popup with the current pack and time left.
            widgetController.OnClick += WidgetControllerOnClick;

            SingletonManager.Get(out _httpSeesionOnline);
            SingletonManager.Get(out _unityEvent);
            SingletonManager.Get(out _notificationsManager);
            SingletonManager.Get(out _timeManager);
            SingletonManager.Get(out _nicknameManager);

            _saveData = PersistanceManager.Get<LobbySaveData>();

            _unityEvent.Subscribe(UnityEventType.ApplicationFocus, OnFocusChanged);
            _httpSeesionOnline.OnGetStarterpackResponseReceived += HandleGetStarterpackResponse;
            _httpSeesionOnline.OnBuyStarterpackResponseReceived += HandleBuyStarterpackResponseReceived;

            // Any pending sale notification is cancelled at startup. OnFocusChanged schedules a
            // new one from the current end time.
            _notificationsManager.CancelSaleNotification();
        }

        private void WidgetControllerOnClick()
        {
            popupController.UpdateWidget(starterpack, starterpackTimeLeft);
        }

        public void Inited()
        {
            // With no nickname yet, the request waits for the nickname event. OnNicknameChanged
            // unsubscribes and calls Inited again, which then reaches CheckStarterpack.
            if (string.IsNullOrEmpty(_nicknameManager.Nickname))
            {
                _nicknameManager.OnNicknameChanged += OnNicknameChanged;
            }
            else
            {
                CheckStarterpack();
            }
        }

        public void ReportShowed()
        {
            Showed();
        }

        private void OnNicknameChanged()
        {
            _nicknameManager.OnNicknameChanged -= OnNicknameChanged;
            Inited();
        }

        private void CheckStarterpack()
        {
            if (starterpack == null)
            {
                _httpSeesionOnline.SendGetStarterpacks();

                // The request is sent only while no pack is known. The 60-second timer's
                // completion calls CheckStarterpack again, and that call does nothing if a pack
                // has arrived by then.
                var timer = new UnityTimer(60f);
                timer.Completeted += CheckStarterpack;
            }
        }

        public override void Dispose()
        {
            _httpSeesionOnline.OnGetStarterpackResponseReceived -= HandleGetStarterpackResponse;
            _httpSeesionOnline.OnBuyStarterpackResponseReceived -= HandleBuyStarterpackResponseReceived;
            _unityEvent.Unsubscribe(UnityEventType.ApplicationFocus, OnFocusChanged);

            if (popupController != null)
            {
                popupController.Dispose();
            }

            if (widgetController != null)
            {
                widgetController.OnClick -= WidgetControllerOnClick;
                widgetController.Dispose();
            }
        }

        /// <summary>
        /// Clearing the pack after a purchase makes the next timer tick stop the timer and request
        /// a new offer.
        /// </summary>
        private void HandleBuyStarterpackResponseReceived(RemoteMessageEventArgs obj)
        {
            widgetController.Hide();
            starterpack = null;
        }

        private void OnFocusChanged()
        {
            if (starterpack == null)
                return;
            
            // The time left is clamped to int.MaxValue seconds before the cast, because an
            // unlimited pack's end time is DateTime.MaxValue and would overflow an int.
            var timeLeft = _endTime - _timeManager.CurrentDateTime;
            _notificationsManager.SetStarterpackNotification((int)Math.Min(timeLeft.TotalSeconds, int.MaxValue));
        }

        private void HandleGetStarterpackResponse(RemoteMessageEventArgs arg)
        {
            // The as-cast gives null for a missing message or any other message type, and that
            // case is logged and ends the flow with Showed.
            GetStarterpacksResponse result = arg.remoteMessage as GetStarterpacksResponse;

            if (result == null)
            {
                Log.Error("[StarterpackController::HandleGetStarterpackResponse] response message is null");
                ReportShowed();
                return;
            }

            if (result.starterpackId == 0)
            {
                Log.Info("[StarterpackController::HandleGetStarterpackResponse] there is no starterpack");
                ReportShowed();
                return;
            }

            // On a miss, TryGetValue also writes null into starterpack, so a failed lookup clears
            // any previous pack.
            if (!ContentMap.Starterpacks.TryGetValue(result.starterpackId, out starterpack))
            {
                Log.Error("[StarterpackController::HandleGetStarterpackResponse] Can't find starterpack entries in ContentMap with id: {0}", result.starterpackId);
                ReportShowed();
                return;
            }

            firstShowTime = (int)result.firstShowTime;

            // A zero firstShowTime means the pack has not been shown yet, so the countdown starts
            // now. For example, a lifetime of 3600 with a first show at 10:00 ends at 11:00, and
            // at 10:15 there are 45 minutes left.
            var startTime = result.firstShowTime != 0 ? result.FirstShowTime : _timeManager.CurrentDateTime;

            if (starterpack.lifetime == 0)
            {
                _endTime = DateTime.MaxValue;
            }
            else
            {
                _endTime = startTime.AddSeconds(starterpack.lifetime);
            }
            starterpackTimeLeft = _endTime - _timeManager.CurrentDateTime;

            if (starterpack != null)
            {
                // The widget and popup are updated before the timer starts, and the event is
                // raised last, so listeners see a fully set-up offer.
                widgetController.UpdateWidget(starterpack, starterpackTimeLeft);
                UpdatePopup();
                RunTimer();

                OnStarterpackReceived(starterpack);
            }
            else
            {
                ReportShowed();
            }
        }

        public void InitStarterpackWidget(Transform container)
        {
            widgetController.InitUIRoot(container);
        }

        public void InitPopupWidget(UIWidget container)
        {
            popupController.InitUIRoot(container);
        }

        private void UpdatePopup()
        {
            // The save data is reloaded here. A different pack id resets both show counters, so
            // each new offer starts its show schedule from zero.
            PersistanceManager.Get(out _saveData);
            if (starterpack.id != _saveData.starterpackId)
            {
                _saveData.starterpackId = starterpack.id;
                _saveData.startStarterpackPopupShowCount = 0;
                _saveData.battleoverStarterpackShowCount = 0;
                PersistanceManager.Save(_saveData);
            }

            int gameState = GameStateSwitcher.CurrentGameState;
            int startShowAmount = starterpack.start_show_amount;
            int battleoverShowAmount = starterpack.battleover_show_amount;
            int startShowCount = _saveData.startStarterpackPopupShowCount;
            int battleoverShowCount = _saveData.battleoverStarterpackShowCount;

            bool isLobby = gameState == LobbyGameState;
            bool isGameOver = gameState == GameOverGameState || gameState == EndGameGameState;

            bool shouldShowInLobby = false;
            if (startShowAmount > 0)
            {
                // The popup shows when the counter is 0 or a multiple of the amount. With an
                // amount of 3, counts 0, 3 and 6 show it, while counts 1, 2 and 4 do not. An
                // amount of 0 or less never shows it in that state.
                shouldShowInLobby = isLobby && (startShowCount == 0 || startShowCount > 0 && startShowCount % startShowAmount == 0);
            }

            bool shouldShowInGameOver = false;
            if (battleoverShowAmount > 0)
            {
                shouldShowInGameOver = isGameOver && (battleoverShowCount == 0 || battleoverShowCount > 0 && battleoverShowCount % battleoverShowAmount == 0);
            }

            // Counters go up on every lobby or game-over visit, whether or not the popup was
            // shown. They are saved before returning.
            if (isLobby)
            {
                _saveData.startStarterpackPopupShowCount++;
            }
            if (isGameOver)
            {
                _saveData.battleoverStarterpackShowCount++;
            }
            PersistanceManager.Save(_saveData);

            // When the popup is skipped, Showed is raised so listeners waiting for the offer flow
            // can go on.
            if (!shouldShowInLobby && !shouldShowInGameOver)
            {
                ReportShowed();
                return;
            }
            popupController.UpdateWidget(starterpack, starterpackTimeLeft);
        }

        private void RunTimer()
        {
            StopTimer();
            // A repeating one-second timer. TickTimer is also called right away, so listeners get
            // the time left without waiting a second.
            _timer = new UnityTimer(1f, false, true) {repeat = true};
            _timer.Completeted += TickTimer;
            _timer.Start();

            TickTimer();
        }

        private void StopTimer()
        {
            // Returns early when there is no timer, which lets RunTimer call it first. It
            // unsubscribes before dropping the reference so that a stopped timer cannot still call
            // TickTimer.
            if (_timer == null)
                return;
            _timer.Stop();
            _timer.Completeted -= TickTimer;
            _timer = null;
        }


        private void TickTimer()
        {
            if (starterpack == null)
            {
                StopTimer();
                CheckStarterpack();
                return;
            }

            // Once the time left reaches zero or less, the pack is cleared and the tick still
            // fires, with a null pack and zero time. The following tick then stops the timer and
            // checks for a new pack.
            starterpackTimeLeft = _endTime - _timeManager.CurrentDateTime;
            if (starterpackTimeLeft.TotalSeconds <= 0)
            {
                starterpack = null;
                starterpackTimeLeft = TimeSpan.Zero;
            }

            OnTimerTick(starterpack, starterpackTimeLeft);
        }
    }
}
