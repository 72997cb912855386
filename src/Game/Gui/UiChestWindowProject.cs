/*
 * Chest reward window. Showing it instantiates the reward hierarchy, and Update then feeds in
 * bonus items, unpacks them, fills the money widget with the wallet totals after the reward and
 * plays the animations. The close trigger is armed and the exit message shown only after the
 * longer animation finishes, so the trigger cannot dismiss the window mid-animation. Hiding
 * destroys the hierarchy and nulls _root, which the delayed callback and CloseWindow check before
 * touching it.
 */
using System.Collections.Generic;
using EvriNex;
using System.Linq;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using SolleTo.Utils.Unity;
using EvriNex;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Player;
using UnityEngine;

namespace Game.Gui
{
    public sealed class UIChestWindowProject : GameWindow
    {
        #region Fields

        private UIChestWindowProjectHierarchy _root;

        private PrefabsManagerNGUI _prefabsManager;
        private MyPlayerManager _myPlayerManager;

        #endregion
        
        #region ClassLifeCycles

        public UIChestWindowProject() : base(false, false)
        {
            ViewChanged += OnViewChanged;
        }

        #endregion

        #region Functions

        private void OnViewChanged(object sender, BoolEventArguments e)
        {
            Log.Info("[UIChestWindowProject::OnViewChanged] Visible:{0}",  Visible);

            if (Visible)
            {
                SingletonManager.Get(out _myPlayerManager);
                SingletonManager.Get(out _prefabsManager);

                _root = _prefabsManager.InstantiateNGUIIn<UIChestWindowProjectHierarchy>("UIChestWindowProject",
                    nguiManager.UiRoot.gameObject);
                
                // The exit message stays hidden until the StartAnimations callback reveals it
                // together with the close handler.
                _root.messageExit.gameObject.SetActive(false);
                
                SetContent(_root.transform, true, true);
            }
            else
            {
                // Nulling _root lets the timer callback and CloseWindow detect that the hierarchy
                // is gone.
                UnityEngine.Object.Destroy(_root.gameObject);
                _root = null;
            }
        }

        public override void Clear()
        {
            if (_root != null)
            {
                _root.OnCloseTrigger -= OnCloseTriggerClick;
            }

            base.Clear();
        }

        public void Openindow()
        {
            // The toggle is called only while the window is hidden, so a repeat call on an open
            // window does nothing.
            if (Visible) return;

            windowsManager.ToggleWindow(this, false);
        }

        public void CloseWindow()
        {
            // The handler and the unpacker are reset before the Visible check, so they are cleared
            // whenever the hierarchy still exists.
            if (_root != null)
            {
                _root.OnCloseTrigger -= OnCloseTriggerClick;
                _root.bonusUnpacker.Clear();
            }

            if (!Visible) return;

            windowsManager.ToggleWindow(this, false);
        }
        
        public void Update(List<BonusItem> bonusItems)
        {
            // Items passed while the window is hidden are dropped, since _root exists only while
            // it is visible.
            if (!Visible) return;

            UpdateChestRevard(bonusItems);
            // UpdateMoneyWidget ends by starting the animations, so the unpacker has to be filled
            // first.
            UpdateMoneyWidget();
        }

        private void StartAnimations()
        {
            System.Action callback = () =>
            {
                if (_root == null) return;
                // Removing the handler before adding it keeps a single subscription if the
                // callback runs more than once.
                _root.OnCloseTrigger -= OnCloseTriggerClick;
                _root.OnCloseTrigger += OnCloseTriggerClick;
                _root.messageExit.gameObject.SetActive(true);
            };

            var bonusUnpackerTimerMax = _root.bonusUnpacker.Processing(UIBaseBonusItem.ProcessType.Animations);
            var moneyWidgetTimerMax = _root.customMoneyWidget.PlayAnimation();

            // The timer waits for the longer of the two animations; for example, 1.5 from the
            // unpacker and 2.0 from the money widget give a 2.0 timer.
            var totalTimerMax = bonusUnpackerTimerMax > moneyWidgetTimerMax
                ? bonusUnpackerTimerMax
                : moneyWidgetTimerMax;

            if (totalTimerMax > 0f)
            {
                UnityTimer utimer = new UnityTimer(totalTimerMax);
                utimer.Completeted += callback;
            }
            else
            {
                // When neither animation has any duration, the close trigger is armed at once.
                callback();
            }
        }

        #endregion

        #region UI EventHandlers

        private void OnCloseTriggerClick()
        {
            CloseWindow();
        }
        
        #endregion
        
        #region Privates

        private void UpdateChestRevard(List<BonusItem> bonusItems)
        {
            _root.bonusUnpacker.AddBonusItems(bonusItems);
            _root.bonusUnpacker.Unpack();
        }
        
        private void UpdateMoneyWidget()
        {
            var bonusMoneyGameItems = _root.bonusUnpacker.GetBonusItem(BonusItemType.MoneyGame);
            // Only the first item of each money type is counted; if there is none, its count is 0
            // and a null bonus is passed on.
            var bonusMoneyGameItem = bonusMoneyGameItems.FirstOrDefault();

            var bonusMoneyRealItems = _root.bonusUnpacker.GetBonusItem(BonusItemType.MoneyReal);
            var bonusMoneyRealItem = bonusMoneyRealItems.FirstOrDefault();

            // The displayed totals are the current wallet plus this reward; for example, 100
            // crystals and a real-money bonus of 5 give 105.
            var count = (bonusMoneyRealItem != null) ? bonusMoneyRealItem.count : 0;
            var countMoneyGame = (bonusMoneyGameItem != null) ? bonusMoneyGameItem.count : 0;

            // Заполнение данных о состоянии кошелька
            _root.customMoneyWidget.SetData(
                _root.moneyWidget,
                _myPlayerManager.model.CrystalsAmount + count, 
                bonusMoneyRealItem, 
                _myPlayerManager.model.GameMoneyAmount + countMoneyGame,
                bonusMoneyGameItem
            );
            
            // Старт анимации при получении нового бонуса
            StartAnimations();
        }
        
        #endregion
    }
}
