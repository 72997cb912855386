/*
 * Drives the small lobby button that advertises a starter pack. InitUIRoot resolves services,
 * instantiates the widget into a container that carries a UIGrid, routes clicks to the OnClick
 * event, subscribes to timer ticks and starts hidden. UpdateWidget sets the icon, title and timer,
 * then queues Show. Tick refreshes the timer or hides the widget when no pack is reported, and
 * Show and Hide reflow the grid.
 */
using System;
using UnityEngine;
using Content;
using DG.Tweening;
using SolleTo.Utils;
using SolleTo.Infrastructure;
using Game.Gui;
using EvriNex.Windows;
using EvriNex.Content;

namespace Game.Stocks
{
    public class LobbyStarterpackWidgetController
    {
        /// <summary>
        /// Starts with an empty handler, so raising it without subscribers is harmless.
        /// </summary>
        public event Action OnClick = () => { };

        private UnityTimer _timer;

        private UILobbyStarterpackWidgetHierarchy _root;
        private CatalogLoader<SaleWidgetCatalogItem> _catalogLoader;

        private DateTime _endTime;

        private PrefabsManager _prefabsManager;
        private StarterpackController _starterpackController;
        private TimeManager _timeManager;

        private Transform _container;
        private UIGrid _grid;

        // Init
        public void InitUIRoot(Transform container)
        {
            SingletonManager.Get(out _prefabsManager);
            SingletonManager.Get(out _timeManager);
            SingletonManager.Get(out _starterpackController);
            _container = container;

            _root = _prefabsManager.InstantiateIn<UILobbyStarterpackWidgetHierarchy>("UIStarterpackWidget", _container);
            // The grid is read from the container itself; Show and Hide rely on it being present.
            _grid = _container.GetComponent<UIGrid>();

            var button = _root.GetComponent<UIButton>();
            ButtonSet.Up(button, OnWidgetClick, ButtonSetGroup.HudButtons, true, false);
            _starterpackController.OnTimerTick += Tick;

            Hide();
        }

        // Show/Hide

        public void Show()
        {
            _root.gameObject.SetActive(true);

            // Re-enabling the grid and repositioning reflows the sibling widgets after the
            // visibility change; Hide does the same.
            _grid.enabled = true;
            _grid.Reposition();
        }

        public void Hide()
        {
            _root.gameObject.SetActive(false);

            _grid.enabled = true;
            _grid.Reposition();
        }

        // OnClick
        private void OnWidgetClick()
        {
            Log.Info("[LobbyStarterpackWidgetController::OnWidgetClick] starterpack widget clicked");
            OnClick();
        }

        // Update

        public void UpdateWidget(StarterpacksEntries starterpack, TimeSpan timeLeft)
        {
            // A fresh loader on each update loads the widget icon for the given pack.
            _catalogLoader = new CatalogLoader<SaleWidgetCatalogItem>();
            _catalogLoader.Add(_root.widget, _root.icon, _catalogLoader.Check(starterpack.widget_icon, () => starterpack.GetFullIconPath()));

            _root.title.text = starterpack.title.Localize();
            _root.timer.text = timeLeft.ToStringTimeSpanWithoutMilliSecods();

            _catalogLoader.Load();

            var qm = SingletonManager.Get<QueueManager>();
            // Show is queued rather than called directly.
            qm.AddTask(Show);
        }

        private void Tick(StarterpacksEntries starterpack, TimeSpan timeLeft)
        {
            if (starterpack == null)
            {
                // A null pack hides the widget; otherwise only the countdown text changes.
                Hide();
                return;
            }

            _root.timer.text = timeLeft.ToStringTimeSpanWithoutMilliSecods();
        }

        public void Dispose()
        {
            if(_starterpackController != null)
            {
                _starterpackController.OnTimerTick -= Tick;
            }
        }
    }
}
