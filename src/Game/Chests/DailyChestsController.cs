/*
 * Keeps track of how many daily chests the player can open and when the next one arrives, and
 * drives a lobby widget and a 3D gift shape to match. Server data from a player sync or an open
 * response goes through UpdateChestData. That method stores the count and finish timestamp, works
 * out the seconds left, refreshes the widget and restarts a repeating timer. Each tick counts down
 * locally. When the count reaches zero, one chest is added, up to the configured maximum, and the
 * next finish time is set. The gift shape is found by type id, and it is positioned and tracked
 * each frame only while the HUD shows the lobby.
 */
using System.Linq;
using Content;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Infrastructure;
using EvriNex.ShapeEngine;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Broad;
using Game.Chests;
using Game.Gui;
using UnityEngine;

namespace Game.Chests
{
	public sealed class DailyChestsController : Singleton
	{
		#region Variables

		/// <summary>
		/// Type id that picks out the gift shape. It is used both when scanning the existing shapes
		/// and when a new shape reports ready.
		/// </summary>
		private const int DailyChestShapeTypeId = 12;

		// Services
		private IConnectionOnline _connectionOnline;
		private HttpSessionOnline _httpSessionOnline;
		private TimeManager _timeManager;
		private ChestOpenerProject _chestOpener;
		private NotificationsManager _notificationsManager;
		private UnityEvent unityEvent_;
		private ShapeManager _shapeManager;
		private HudStateSwitcher _hudStateSwitcher;

		// Provided
		private int _countAvailableChest;
		/// <summary>
		/// Server finish timestamp, truncated to int. _timeLeftAvailableChest is worked out from it
		/// against the current time.
		/// </summary>
		private int _timeAvailableChest;
        private int _timeLeftAvailableChest;
        /// <summary>
        /// Set from sending an open request until its response arrives, so repeated clicks cannot
        /// send a second request.
        /// </summary>
        private bool _isSendOperChest;
        // Initialized
        private UnityTimer _timer;
		// Private
		private ShapeInstance _shapeGift;
		/// <summary>
		/// World position captured when the gift is first found, so lobby offsets are added to this
		/// original and do not build up.
		/// </summary>
		private Vector3       _shapeGiftPosition;
		private UIDailyChestWidgetHierarchyProject _hierarchy;

		#endregion

		#region Singleton implementation

		public override void Init()
		{
			SingletonManager.Get(out _connectionOnline);
			SingletonManager.Get(out _httpSessionOnline);
			SingletonManager.Get(out _timeManager);
			SingletonManager.Get(out _chestOpener);
			SingletonManager.Get(out _notificationsManager);
			SingletonManager.Get(out unityEvent_);
			SingletonManager.Get(out _shapeManager);
			SingletonManager.Get(out _hudStateSwitcher);

			_connectionOnline.SyncPlayerResponseRecieved += OnSyncPlayer;
			_httpSessionOnline.DailyBonusChestOpenResponseReceived += OnDailyChestOpen;
			_shapeManager.OnShapeReady += OnShapeReady;
			_hudStateSwitcher.Changed += OnHudSwitched;

			Log.Info("[Notifications::DailyChestController] Init");

			unityEvent_.Subscribe(UnityEventType.ApplicationFocus, OnFocusChanged);

			// Clears any pending daily-chest notification at start-up. OnFocusChanged schedules it
			// again from the seconds left.
			_notificationsManager.CancelDailyChestNotification();
		}

		public override void Dispose()
		{
			// The timer is stopped first, so OnCompleteTimer is detached before the other
			// handlers.
			StopTimer();

			_connectionOnline.SyncPlayerResponseRecieved -= OnSyncPlayer;
			_httpSessionOnline.DailyBonusChestOpenResponseReceived -= OnDailyChestOpen;
			_shapeManager.OnShapeReady -= OnShapeReady;
			_hudStateSwitcher.Changed -= OnHudSwitched;

			Log.Info("[Notifications::DailyChestController] Dispose");

			unityEvent_.Unsubscribe(UnityEventType.ApplicationFocus, OnFocusChanged);
		}

		#endregion

		#region Callbacks

		private void OnSyncPlayer(CraftyNetworkEngine.RemoteMessageEventArgs args)
		{
			var syncMessage = args.remoteMessage as RemoteData.Lua.SyncMessage;
			if (syncMessage != null && syncMessage.player != null && syncMessage.player.dailyBonusChest != null)
			{
				// Only the first entry of dailyBonusChest is read.
				var dailyChestMessage = syncMessage.player.dailyBonusChest[0];
				UpdateChestData (dailyChestMessage.finalTime, dailyChestMessage.count);
			}
		}

		private void OnWidgetClick()
		{
			SendOpenDailyChest();
		}

		private void OnDailyChestOpen(CraftyNetworkEngine.RemoteMessageEventArgs args)
		{
			var message = args.remoteMessage as RemoteData.Lua.DailyBonusChestOpenResponse;
			UpdateChestData (message.finalTime, message.count);
            // Cleared only after the new data is applied, so the next click sees the updated
            // count.
            _isSendOperChest = false;
        }

        private void OnFocusChanged()
        {
            // Runs on any focus event, with no check of its direction, and schedules the
            // notification from the current seconds left.
            _notificationsManager.SetDailyChestNotification(_timeLeftAvailableChest);
        }

		private void OnHudSwitched()
		{
			// The gift is looked up lazily; until it exists, HUD switches change nothing.
			var shapeData = ValidateShape();
			if (shapeData == null)
				return;

			_shapeGift.Active = _hudStateSwitcher.SelectedType.Contains(HudState.LobbyShow);

			if (_shapeGift.Active)
			{
				// The offset is added to the captured original position, so repeated switches do
				// not move the gift further each time.
				_shapeGift.Transform.position   = _shapeGiftPosition + LobbyResolutionHelper.GetGiftAddPosition();
				_shapeGift.Transform.localScale = LobbyResolutionHelper.GetGiftScale();
			}

			UnityEvent eventManager;
			if (SingletonManager.TryGet(out eventManager))
			{
				// The handler is removed before it may be added again, so repeated HUD switches do
				// not stack per-frame position updates.
				eventManager.Unsubscribe(UnityEventType.Update, UpdateUIWidgetPosition);
				if (_shapeGift.Active) 
				{
					eventManager.Subscribe(UnityEventType.Update, UpdateUIWidgetPosition);
				}
			}
		}

		/// <summary>
		/// Returns the cached gift or searches the shapes by type id. On a hit it caches the shape
		/// and records its position; it returns null if no such shape exists yet.
		/// </summary>
		private ShapeInstance ValidateShape()
		{
			if (_shapeGift != null)
				return _shapeGift;

			_shapeGift = _shapeManager.Shapes.FirstOrDefault(shapeData => shapeData.typeId == DailyChestShapeTypeId);
			if (_shapeGift != null)
			{
				_shapeGift.IsForceActiveByVisible = false;
				_shapeGiftPosition                = _shapeGift.Transform.position;
			}

			return _shapeGift;
		}

		private void OnShapeReady(object sender, ShapeEventArgs args)
		{
			if (args.Shape.typeId == DailyChestShapeTypeId)
			{
				// A newly ready gift shape replaces any cached one, and its position is captured
				// again.
				_shapeGift = args.Shape;
				_shapeGift.IsForceActiveByVisible = false;
				_shapeGiftPosition = _shapeGift.Transform.position;
				UpdateUIWidgetPosition();
			}
		}

		/// <summary>
		/// The widget exists only after this call; until then UpdateChestWidget and
		/// UpdateUIWidgetPosition return early. It is filled from the current data right after it
		/// is instantiated.
		/// </summary>
		public void InitWidgetDailyChest(UIWidget container)
		{
			PrefabsManagerNGUI prefabsManager;
			SingletonManager.Get(out prefabsManager);
			_hierarchy         = prefabsManager.InstantiateIn<UIDailyChestWidgetHierarchyProject>("UIDailyChestWidget", container.gameObject.transform);
			UpdateChestWidget();

			// All three buttons lead to the same open request.
			_hierarchy.buttonGift.Up(OnWidgetClick, ButtonSetGroup.HudButtons);
			_hierarchy.buttonTake.Up(OnWidgetClick, ButtonSetGroup.HudButtons);
			_hierarchy.buttonTimer.Up(OnWidgetClick, ButtonSetGroup.HudButtons);
		}

		#endregion

		#region Private method's

		private void SendOpenDailyChest()
		{
            if (_isSendOperChest)
                return;

            if (_countAvailableChest == 0)
            {
                // With no chest available, the message shows the configured dailyChestTimeout, not
                // the actual time left.
                var reportMessage = string.Format(Localisations.Get(Loc.Key.UI_DailyChest_NotAvailable), ContentMap.ProjectSettings.dailyChestTimeout.ToTimerCounter());
                MessageBroadcaster.ReportInfo (reportMessage);
                return;
            }

            // The flag is set before the window opens and the request goes out. OnDailyChestOpen
            // clears it.
            _isSendOperChest = true;
			Log.Info ("[Daily chests controller]::Open Chest Window ");
			_chestOpener.OpenWindow ();
            _httpSessionOnline.SendDailyBonusChestOpen();
		}

		/// <summary>
		/// Example: finalTime 1000.7 with the current timestamp 940 gives _timeAvailableChest 1000
		/// and 60 seconds left. With the current timestamp 1010, the time left is clamped to 0 and
		/// no timer starts.
		/// </summary>
		private void UpdateChestData(double finalTime, int count)
		{
			_countAvailableChest = count;
			_timeAvailableChest  = (int) finalTime;
            _timeLeftAvailableChest = Mathf.Max(0, _timeAvailableChest - _timeManager.CurrentTimestamp);

            UpdateChestWidget();
			UpdateTimer();
		}

		public void PlayAnimation(string animation)
		{
			if (_shapeGift == null)
			{
				return;
			}

			_shapeGift.Animate(animation);
		}

		/// <summary>
		/// Обновляет состояние виджета
		/// </summary>
		private void UpdateChestWidget()
		{
			if (_hierarchy == null)
			{
				// Обновление виджета запрошено до его инициализации
				return;
			}

			// Если кол-во сундуков равно нулю
			if (_countAvailableChest == 0)
			{
				_hierarchy.buttonTake.gameObject.SetActive (false);
				_hierarchy.buttonTimer.gameObject.SetActive (true);
				// The label shows the seconds left. OnCompleteTimer refreshes it on each tick.
				_hierarchy.labelTimer.text = _timeLeftAvailableChest.ToTimerCounter ();
				// "Idle_Lobby" plays when no chest is available, "Idle" otherwise; both are
				// skipped until the gift shape exists.
				PlayAnimation("Idle_Lobby");
			} else
			{
				_hierarchy.buttonTake.gameObject.SetActive (true);
				_hierarchy.buttonTimer.gameObject.SetActive (false);
				PlayAnimation("Idle");
			}
		}

		/// <summary>
		/// Обновляет расположение виджета
		/// </summary>
		private void UpdateUIWidgetPosition()
		{
			if (_hierarchy == null || _shapeGift == null)
			{
				// Обновление виджета запрошено до его инициализации
				return;
			}
			var giftPos = _shapeGift.Container.transform.position;
			// Anchors the widget at a point 1.2 world units above the gift's container.
			giftPos.y += 1.2f;

			var cameraManager  = SingletonManager.Get<CameraManager>();
			var screenPosition = cameraManager.PlayerCamera.WorldToScreenPoint(giftPos);
			// WorldToScreenPoint puts camera depth in z, which is zeroed so that only the screen
			// offset reaches the widget.
			screenPosition.z = 0;

			var nguiManager = SingletonManager.Get<NguiManager>();

			var posVec3 = screenPosition - nguiManager.ScreenCenter;
			// The screen-centred offset is scaled by NGUI's AspectRatio to give the widget's local
			// position.
			posVec3 *= nguiManager.AspectRatio;

			_hierarchy.transform.localPosition = posVec3;
		}

		/// <summary>
		/// Обновляет таймер
		/// </summary>
		private void UpdateTimer()
		{
			StopTimer();
			if (_timeLeftAvailableChest <= 0)
			{
				return;
			}

			_timer        = new UnityTimer(1, false, true);
			// Repeat makes OnCompleteTimer fire over and over until StopTimer is called.
			_timer.repeat = true;
			_timer.Completeted += OnCompleteTimer;
			_timer.Start();
		}

		/// <summary>
		/// Событие вызываемое по окончанию таймера
		/// </summary>
		private void OnCompleteTimer()
		{
			_timeLeftAvailableChest--;
			if (_timeLeftAvailableChest > 0)
			{
				UpdateChestWidget();
				return;
			}

			int   maxCount        = ContentMap.ProjectSettings.dailyChestCount;
			int   chestCount      = Mathf.Min(maxCount, ++_countAvailableChest);
			// Example with maximum 3: count 1 becomes 2, and the finish time moves one
			// dailyChestTimeout past the old one. Count 2 becomes 3, equals the maximum, so the
			// finish time is 0, UpdateChestData clamps the time left to 0 and no timer restarts.
			int   timeFinishChest = chestCount == maxCount ? 0 : _timeAvailableChest + ContentMap.ProjectSettings.dailyChestTimeout;

			UpdateChestData(timeFinishChest, chestCount);
		}

		/// <summary>
		/// Does nothing when no timer exists. Otherwise it stops the timer, detaches the handler
		/// and drops it, so UpdateTimer can start a fresh one.
		/// </summary>
		private void StopTimer()
		{
			if (_timer == null)
				return;

			_timer.Stop();
			_timer.Completeted -= OnCompleteTimer;
			_timer = null;
		}

		#endregion
	}
}
