/*
 * Drives the small lobby sale widget. InitUIRoot must run first: it creates the widget from the
 * "UISaleWidget" prefab inside the container, wires its button to OnClick, subscribes to the sale
 * controller's timer ticks and hides the widget. UpdateWidget fills the title and timer, loads the
 * icon and queues Show. Each tick after that rewrites the timer label, or hides the widget when
 * the sale is gone. Dispose drops the tick subscription.
 */
using Content;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Windows;
using Game.Gui;
using System;
using SolleTo;
using UnityEngine;

namespace Game.Stocks
{
	public class LobbySaleWidgetController : IDisposable
	{
		public event Action OnClick = delegate
		{
		};

		/// <summary>
		/// The singletons are fetched here, so Dispose only unsubscribes if this method has run.
		/// </summary>
		public void InitUIRoot(Transform container)
		{
			SingletonManager.Get(out _prefabsManager);
			SingletonManager.Get(out _timeManager);
			SingletonManager.Get(out _saleController);
			this._container = container;
			this._root = _prefabsManager.InstantiateIn<UILobbySaleWidgetHierarchy>("UISaleWidget", container);
			this._grid = _container.GetComponent<UIGrid>();
			// The button sits on the widget root, so a click anywhere on the widget raises
			// OnClick.
			UIButton component = _root.GetComponent<UIButton>();
			ButtonSet.Up(component, OnWidgetClick, ButtonSetGroup.HudButtons);
			_saleController.OnTimerTick += Tick;
			// The widget stays hidden until UpdateWidget queues Show.
			this.Hide();
		}

		private void OnWidgetClick()
		{
			Log.Info("[LobbySaleWidgetController::OnWidgetClick] sale widget clicked");
			// OnClick starts with an empty delegate, so this invoke works with no subscribers.
			this.OnClick();
		}

		public void UpdateWidget(SalesEntries sale, TimeSpan saleTimeLeft)
		{
			if (sale == null)
			{
				this.Hide();
				return;
			}
			// A new loader is built on every update and replaces the reference to the previous
			// one.
			_catalogLoader = new CatalogLoader<SaleWidgetCatalogItem>(0);
			_catalogLoader.Add(_root.widget, _root.iconSale, _catalogLoader.Check(sale.icon, () => sale.GetFullIconPath()));
			this._root.title.text = sale.title.Localize();
			this._root.timer.text = saleTimeLeft.ToStringTimeSpanWithoutMilliSecods();
			// Load runs after the labels are set, so title and timer are filled before the icon is
			// loaded.
			_catalogLoader.Load();
			QueueManager queueManager = SingletonManager.Get<QueueManager>();
			// Show is queued through QueueManager rather than called here, so the widget appears
			// when the queue runs that task.
			queueManager.AddTask(Show);
		}

		private void Show()
		{
			this._root.gameObject.SetActive(true);
			// Show and Hide both enable and reposition the grid, so the container's other entries
			// are laid out again when this widget appears or disappears.
			this._grid.enabled = true;
			this._grid.Reposition();
		}

		private void Hide()
		{
			this._root.gameObject.SetActive(false);
			this._grid.enabled = true;
			this._grid.Reposition();
		}

		/// <summary>
		/// When a sale expires, SaleController raises one tick with a null sale and zero time, and
		/// this hides the widget.
		/// </summary>
		public void Tick(SalesEntries sale, TimeSpan saleTimeLeft)
		{
			if (sale == null)
			{
				this.Hide();
				return;
			}
			this._root.timer.text = saleTimeLeft.ToStringTimeSpanWithoutMilliSecods();
		}

		public void Dispose()
		{
			if (_saleController != null)
			{
				_saleController.OnTimerTick -= Tick;
			}
		}

		private UnityTimer _timer;
		private UIWidget _rootContainer;
		private UILobbySaleWidgetHierarchy _root;
		private CatalogLoader<SaleWidgetCatalogItem> _catalogLoader;
		private Transform _container;
		private UIGrid _grid;
		private PrefabsManager _prefabsManager;
		private TimeManager _timeManager;
		private SaleController _saleController;
	}
}
