/*
 * Fetches the current sale from the server, tracks its remaining time and feeds both lobby
 * widgets. Init wires dependencies; Inited, called later, waits for a nickname and then polls the
 * server every 60 seconds while no sale is known. A response overrides entry times in ContentMap,
 * picks one sale and updates the widget. It may show the popup, then starts a one-second timer.
 * Each tick recomputes the time left and raises OnTimerTick. On expiry the sale is cleared, and
 * the next tick stops the timer and resumes polling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Content;
using SolleTo;
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Managers;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Broad;
using RemoteData.Lua;
using UnityEngine;

namespace Game.Stocks
{
	public class SaleController : Singleton
	{
		public event Action<SalesEntries> OnSaleReceived = delegate
		{
		};

		public event Action<SalesEntries, TimeSpan> OnTimerTick = delegate
		{
		};

		public SalesEntries sale { get; private set; }

		public TimeSpan saleTimeLeft { get; private set; }

		public LobbySaleWidgetController saleWidgetController { get; private set; }

		public LobbyPopupSaleWidgetController popupWidgetController { get; private set; }

		public override void Init()
		{
			this.saleWidgetController = new LobbySaleWidgetController();
			this.saleWidgetController.OnClick += this.SaleWidgetControllerOnClick;
			this.popupWidgetController = new LobbyPopupSaleWidgetController();
			SingletonManager.Get(out this._httpSessionOnline);
			SingletonManager.Get(out this._unityEvent);
			SingletonManager.Get(out this._notificationsManager);
			SingletonManager.Get(out this._timeManager);
			SingletonManager.Get(out this._nicknameManager);
			SingletonManager.Get(out this._starterpackController);
			this._starterpackController.Showed += StarterpackControllerOnShowed;
			this._saveData = PersistanceManager.Get<LobbySaveData>();
			this._unityEvent.Subscribe(UnityEventType.ApplicationFocus, this.OnFocusChanged);
			this._httpSessionOnline.OnGetSalesResponseReceived += this.HandleGetSalesResponceReceived;
			// Any sale notification left pending is cancelled at startup; OnFocusChanged schedules
			// a new one.
			this._notificationsManager.CancelSaleNotification();
		}

		/// <summary>
		/// Popups stay blocked until the starter pack has been shown; the flag starts true and only
		/// this handler clears it.
		/// </summary>
		private void StarterpackControllerOnShowed()
		{
			_starterPackWait = false;
			if (sale != null)
			{
				UpdatePopup();
			}
		}
			

		/// <summary>
		/// The handler unsubscribes itself and calls this again, so an empty nickname just waits
		/// for the next change.
		/// </summary>
		public void Inited()
		{
			if (string.IsNullOrEmpty(_nicknameManager.Nickname))
			{
				_nicknameManager.OnNicknameChanged += OnNicknameChanged;
			}
			else
			{
				CheckSale();
			}
		}

		private void OnNicknameChanged()
		{
			_nicknameManager.OnNicknameChanged -= OnNicknameChanged;
			Inited();
		}

		/// <summary>
		/// The 60-second chain keeps going only while no sale is known; once a response sets the
		/// sale, the next call does nothing and the chain ends.
		/// </summary>
		private void CheckSale()
		{
			if (this.sale == null)
			{
				this._httpSessionOnline.SendGetSales();
				UnityTimer.New(60f).Completeted += CheckSale;
			}
		}

		private void SaleWidgetControllerOnClick()
		{
			if (this.sale == null)
			{
				Log.Error("[SaleController::SaleWidgetControllerOnClick] click on widget with null sale", new object[0]);
				return;
			}
			this.popupWidgetController.UpdateWidget(this.sale, this.saleTimeLeft);
			this.popupWidgetController.Show();
		}

		public override void Dispose()
		{
			this._httpSessionOnline.OnGetSalesResponseReceived -= this.HandleGetSalesResponceReceived;
			this._unityEvent.Unsubscribe(UnityEventType.ApplicationFocus, this.OnFocusChanged);
			if (this.saleWidgetController != null)
			{
				this.saleWidgetController.OnClick -=this.SaleWidgetControllerOnClick;
			}
			this.StopTimer();
			if (saleWidgetController != null)
			{
				saleWidgetController.OnClick -=this.SaleWidgetControllerOnClick;
				saleWidgetController.Dispose();
			}
			if (popupWidgetController != null)
			{
				popupWidgetController.Dispose();
			}
			if (_starterpackController != null)
			{
				_starterpackController.Showed -= StarterpackControllerOnShowed;
			}
		}

		/// <summary>
		/// Uses the local clock, unlike the tick timer, which uses TimeManager; a sale ending 30
		/// minutes from now schedules the notification at 1800 seconds.
		/// </summary>
		private void OnFocusChanged()
		{
			if (this.sale == null)
			{
				return;
			}
			TimeSpan timeSpan = sale.EndTime - System.DateTime.Now;
			this._notificationsManager.SetSaleNotification((int)timeSpan.TotalSeconds);
		}

		private void HandleGetSalesResponceReceived(RemoteMessageEventArgs args)
		{
			GetSalesResponse getSalesResponse = args.remoteMessage as GetSalesResponse;
			if (getSalesResponse == null)
			{
				Log.Error("[LobbySaleController::HandleGetSalesResponceReceived] response message is null", new object[0]);
				return;
			}
			// A wrong message type or an empty list leaves the current sale and timer unchanged.
			if (getSalesResponse.sales == null || getSalesResponse.sales.Length == 0)
			{
				Log.Info("[LobbySaleController::HandleGetSalesResponceReceived] there are no any sales", new object[0]);
				return;
			}
			this.UpdateSales(getSalesResponse.sales);
			// If no id is known to ContentMap, sale becomes null; a running timer then stops and
			// resumes polling on its next tick.
			this.sale = this.GetCurrentSale(getSalesResponse.saleIds);
			if (sale != null)
			{
				this.saleTimeLeft = sale.EndTime - _timeManager.CurrentDateTime;
				saleWidgetController.UpdateWidget(sale, saleTimeLeft);
				this.UpdatePopup();
				// The timer starts after the widget update and ticks once at once, so listeners
				// get a value without waiting a second.
				this.RunTimer();
				this.OnSaleReceived(sale);
			}
		}

		/// <summary>
		/// Ids not present in ContentMap.Sales are skipped here, as they are in GetCurrentSale.
		/// </summary>
		private void UpdateSales(SaleMessage[] overridedSales)
		{
			foreach (var saleMessage in overridedSales)
			{
				if (ContentMap.Sales.ContainsKey(saleMessage.saleId))
				{
					SalesEntries entry = ContentMap.Sales[saleMessage.saleId];
					// These writes change the shared ContentMap entries, not copies, before
					// GetCurrentSale reads them.
					entry.startTime = saleMessage.startTime;
					entry.duration = saleMessage.duration;
				}
			}
		}

		private void RunTimer()
		{
			// Stopping first keeps a single timer with a single TickTimer subscription.
			this.StopTimer();
			this._timer = new UnityTimer(1f, false, true);
			this._timer.repeat = true;
			this._timer.Completeted += this.TickTimer;
			this._timer.Start();
			this.TickTimer();
		}

		private void StopTimer()
		{
			if (this._timer == null)
			{
				return;
			}
			this._timer.Stop();
			this._timer.Completeted -= this.TickTimer;
			this._timer = null;
		}

		private void TickTimer()
		{
			if (this.sale == null)
			{
				this.StopTimer();
				this.CheckSale();
				return;
			}
			this.saleTimeLeft = sale.EndTime - _timeManager.CurrentDateTime;
			// Expiry at zero or below clears the sale, and listeners get one tick with a null sale
			// and zero time.
			if (this.saleTimeLeft.TotalSeconds <= 0.0)
			{
				this.sale = null;
				this.saleTimeLeft = TimeSpan.Zero;
			}
			this.OnTimerTick(sale, saleTimeLeft);
		}

		private SalesEntries GetCurrentSale(int[] ids)
		{
			if (ids == null || ids.Length == 0)
			{
				Log.Error("[SaleController::GetCurrentSale] there are no any sales", new object[0]);
				return null;
			}
			// A single id is returned as-is if known, with no isImportant check.
			if (ids.Length == 1)
			{
				return ContentMap.Sales.ContainsKey(ids[0]) ? ContentMap.Sales[ids[0]] : null;
			}
			// For several ids, unknown ones are dropped first. For ids [3,7,9] with 3 unknown,
			// sale 9 is chosen if it is important; if none is, 7 is chosen as the first known id
			// in server order.
			List<SalesEntries> availableSalesEntries = this.GetAvailableSalesEntries(ids);
			return this.GetFirstImportantSale(availableSalesEntries);
		}

		private List<SalesEntries> GetAvailableSalesEntries(int[] ids)
		{
			List<SalesEntries> list = new List<SalesEntries>();
			foreach (int key in ids)
			{
				if (ContentMap.Sales.ContainsKey(key))
				{
					list.Add(ContentMap.Sales[key]);
				}
			}
			return list;
		}

		private SalesEntries GetFirstImportantSale(List<SalesEntries> sales)
		{
			if (sales == null || sales.Count == 0)
			{
				Log.Error("[SaleController::GetFirstImportantSale] There are no any sale entries", new object[0]);
				return null;
			}
			SalesEntries salesEntries = sales.Where((SalesEntries sale) => sale.isImportant == 1).FirstOrDefault();
			if (salesEntries == null)
			{
				return sales[0];
			}
			return salesEntries;
		}

		/// <summary>
		/// Must run after Init and before a sales response is handled, since UpdateWidget and Tick
		/// use the objects created here.
		/// </summary>
		public void InitSaleWidget(Transform container)
		{
			saleWidgetController.InitUIRoot(container);
		}

		public void InitPopupWidget(UIWidget container)
		{
			popupWidgetController.InitUIRoot(container);
		}

		/// <summary>
		/// Runs when a sale arrives and when the starter pack is shown, not on each tick.
		/// </summary>
		private void UpdatePopup()
		{
			if (_starterPackWait)
				return;
				
			PersistanceManager.Get(out _saveData);
			// A new sale id resets both popup counters, so each sale starts its own showing cycle.
			if (sale.id != _saveData.saleId)
			{
				_saveData.saleId = sale.id;
				_saveData.startSalePopupShowCount = 0;
				_saveData.battleoverSalePopupShowCount = 0;
				PersistanceManager.Save(_saveData);
			}
			int currentGameState = GameStateSwitcher.CurrentGameState;
			int startShowCount = sale.startShowCount;
			int battleoverShowCount = sale.battleoverShowCount;
			int startSalePopupShowCount = _saveData.startSalePopupShowCount;
			int battleoverSalePopupShowCount = _saveData.battleoverSalePopupShowCount;
			bool inBattle = currentGameState == 2 ||
			                currentGameState == 1;
			bool inResult = currentGameState == 16 ||
			                currentGameState == 256;
			bool showStartPopup = false;
			// The popup shows when the counter is 0 or a multiple of the configured count. With
			// startShowCount 3, counts 0, 3 and 6 show it, but 1, 2, 4 and 5 do not. A count of 0
			// or below never shows it.
			if (startShowCount > 0)
			{
				showStartPopup = inBattle && (startSalePopupShowCount == 0 ||
				                              startSalePopupShowCount > 0 &&
				                              startSalePopupShowCount % startShowCount == 0);
			}

			bool showBattleOverPopup = false;
			if (battleoverShowCount > 0)
			{
				showBattleOverPopup = inResult && (battleoverSalePopupShowCount == 0 ||
				                                   battleoverSalePopupShowCount > 0 &&
				                                   battleoverSalePopupShowCount % battleoverShowCount == 0);
			}
			// Counters go up whenever the state matches, whether or not a popup was chosen, and
			// are saved even when neither popup shows.
			if (inBattle)
			{
				_saveData.startSalePopupShowCount ++;
			}

			if (inResult)
			{
				_saveData.battleoverSalePopupShowCount ++;
			}
			PersistanceManager.Save(_saveData);

			if(showStartPopup == false && showBattleOverPopup == false)
				return;

			popupWidgetController.UpdateWidget(sale, saleTimeLeft);
		}

		private LobbySaveData _saveData;
		private UnityEvent _unityEvent;
		private HttpSessionOnline _httpSessionOnline;
		private NotificationsManager _notificationsManager;
		private UnityTimer _timer;
		private TimeManager _timeManager;
		private PlayerNicknameManager _nicknameManager;
		private StarterpackController _starterpackController;
		/// <summary>
		/// Starts true, so UpdatePopup does nothing until the starter pack's Showed event fires.
		/// </summary>
		private bool _starterPackWait = true;
	}
}
