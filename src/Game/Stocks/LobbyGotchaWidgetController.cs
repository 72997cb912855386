/*
 * Drives the lobby gotcha chest widget: an NGUI prefab with a timer and three buttons, plus two 3D
 * shapes taken from ShapeManager. InitUIRoot must run first because it sets _root, and the later
 * methods that read _root return early while it is null. OnHudSwitched and Update take the gotcha
 * id and the seconds remaining. Update writes the timer, finds or repositions the chest shapes,
 * moves the widget over the lobby chest, and then chooses the buttons and idle animations.
 * Visibility is handled through HudStateSwitcher registrations and three flags tested against the
 * HUD state.
 */
using System;
using System.Linq;
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Infrastructure;
using EvriNex.Windows;
using EvriNex.ShapeEngine;
using SolleTo.Unity.AnimationControlEvents;


namespace Game.Stocks
{
    using Game.Gui;


    internal sealed class LobbyGotchaWidgetController
    {
        /// <summary>
        /// HUD state flags tested with Contains against the value passed to OnHudSwitched; the
        /// first two also serve as registration keys for HudStateSwitcher.
        /// </summary>
        private const long HudShowGotchaInLobby = 536870912L;
        private const long HudShowGotchaInStocksPanel = 1073741824L;
        private const long HudShowStocksPanel = 4294967296L;

        private UIWidget _rootContainer;
        private UILobbyGotchaWidgetHierarchy _root;
        /// <summary>
        /// The lobby chest shape, matched by model id on the first UpdateChestModel scan.
        /// </summary>
        private ShapeInstance _shapeGotchaInLobby;
        /// <summary>
        /// The shape of type GOTTCHA, found in the same scan.
        /// </summary>
        private ShapeInstance _shapeGotcha;
        /// <summary>
        /// The lobby chest's position when it was first found. Later offsets are added to this
        /// value, not to the current position, so they don't accumulate.
        /// </summary>
        private Vector3 _shapeGotchaPosition;
        private AnimationControlEventsController _animController;


        public LobbyGotchaWidgetController()
        {
        }


        /// <summary>
        /// Registers the container, not the prefab, under the lobby flag, and wires all three
        /// buttons to the same callback, so the caller has to tell the states apart.
        /// </summary>
        public void InitUIRoot(UIWidget container, Action clickCallback)
        {
            _rootContainer = container;

            SingletonManager.Get(out _animController);

            SingletonManager.Get(out PrefabsManagerNGUI prefabsManager);

            _root = prefabsManager.InstantiateIn<UILobbyGotchaWidgetHierarchy>("UILobbyGotchaWidget", _rootContainer.gameObject.transform);

            RegisterGotchaWidgets(HudShowGotchaInLobby,   _rootContainer.gameObject);

            _root.timer.text = string.Empty;

            ButtonSet.Up(_root.buttonChest, clickCallback, ButtonSetGroup.HudButtons);
            ButtonSet.Up(_root.buttonTimer, clickCallback, ButtonSetGroup.HudButtons);
            ButtonSet.Up(_root.buttonComplete, clickCallback, ButtonSetGroup.HudButtons);
        }


        /// <summary>
        /// Update runs only when the lobby flag is set and the id is positive. The lobby chest is
        /// then shown only under the stocks panel flag, and per-frame position tracking is
        /// subscribed only while it is shown; unsubscribing first keeps repeated switches from
        /// stacking handlers. The GOTTCHA shape follows the stocks panel flag.
        /// </summary>
        public void OnHudSwitched(long hudStateType, int gotchaId, int timeLeftAvailableGotcha)
        {
            if (hudStateType.Contains(HudShowGotchaInLobby) && gotchaId > 0)
            {

                Update(gotchaId, timeLeftAvailableGotcha);
            }


            if (_shapeGotchaInLobby != null)
            {
                var value = hudStateType.Contains(HudShowGotchaInStocksPanel);
                _shapeGotchaInLobby.Active = value;

                if (SingletonManager.TryGet(out UnityEvent unityEvent))
                {
                    unityEvent.Unsubscribe(UnityEventType.Update, UpdateUIWidgetPosition);

                    if (value)
                    {
                        unityEvent.Subscribe(UnityEventType.Update, UpdateUIWidgetPosition);
                    }
                }
            }

            if (_shapeGotcha != null)
            {
                _shapeGotcha.Active = hudStateType.Contains(HudShowStocksPanel);
            }
        }
        

        /// <summary>
        /// The order matters: the chest shapes must be found before the widget can be placed over
        /// them and before UpdateState can animate them.
        /// </summary>
        public void Update(int gotchaId, int timeLeftAvailableGotcha)
        {
            UpdateUIWidget(timeLeftAvailableGotcha);
            UpdateChestModel(gotchaId);
            UpdateUIWidgetPosition();
            UpdateState(timeLeftAvailableGotcha);
        }


        public void PlayAnimation(string animation)
        {
            if(_shapeGotcha == null)
            {
                return;
            }

            _shapeGotcha.Animate(animation);
        }


        public void PlayAnimationInLobby(string animation)
        {
            if (_shapeGotchaInLobby == null)
            {
                return;
            }

            _shapeGotchaInLobby.Animate(animation);
        }


        /// <summary>
        /// Returns an empty string until the GOTTCHA shape has been found.
        /// </summary>
        public string GetAnimationName()
        {
            if(_shapeGotcha == null)
            {
                return string.Empty;
            }

            return _shapeGotcha.CurrentAnimationState;
        }


        private void UpdateUIWidget(int timeLeftAvailableGotcha)
        {
            if (_root == null)
            {
                return;
            }

            var timerName = TimeUtils.ToTimerCounter(timeLeftAvailableGotcha);

            _root.timer.text = timerName;
        }


        /// <summary>
        /// The first call with a nonzero id scans every shape, and if several match, the last one
        /// found is kept. Later calls skip the scan and place the chest at its stored position plus
        /// the resolution offset, scaled for the current resolution.
        /// </summary>
        private void UpdateChestModel(int gotchaId)
        {
            if (_root == null || gotchaId == 0)
            {
                return;
            }

            if (_shapeGotchaInLobby == null)
            {
                global::Content.ContentMap.Gotcha.TryGetValue(gotchaId, out var gotchaData);

                var shapeManager = SingletonManager.Get<ShapeManager>();

                foreach (var item in shapeManager.Shapes)
                {
                    if (item.IslandObject.ModelId == gotchaData.object_model_id)
                    {
                        _shapeGotchaInLobby = item;
                        _shapeGotchaInLobby.IsForceActiveByVisible = false;
                        _shapeGotchaInLobby.Container.SetActive(true);

                        _shapeGotchaPosition = item.Transform.position;
                    }

                    if(item.typeId == (int)ShapeType.GOTTCHA)
                    {
                        _shapeGotcha = item;
                        _shapeGotcha.IsForceActiveByVisible = false;
                    }
                }

                // Only the lobby chest is registered, under the stocks panel flag; the GOTTCHA
                // shape is toggled directly in OnHudSwitched.
                if (_shapeGotchaInLobby != null)
                {
                    RegisterGotchaWidgets(HudShowGotchaInStocksPanel, _shapeGotchaInLobby.Container);
                }
            }
            else
            {
                _shapeGotchaInLobby.Transform.position = _shapeGotchaPosition + LobbyResolutionHelper.GetChestAddPosition();
                _shapeGotchaInLobby.Transform.localScale = LobbyResolutionHelper.GetChestScale();
            }
        }


        /// <summary>
        /// Projects a point one unit above the chest to the screen and converts it to NGUI local
        /// coordinates. For example, screen point (1060, 700) with center (960, 540) gives (100,
        /// 160), which is then multiplied by AspectRatio. z is zeroed first so the projected depth
        /// doesn't move the widget.
        /// </summary>
        private void UpdateUIWidgetPosition()
        {
            if(_root == null || _shapeGotchaInLobby == null)
            {
                return;
            }

            var position = _shapeGotchaInLobby.Container.transform.position;

            position.y = position.y + 1.0f;

            var cameraManager = SingletonManager.Get<CameraManager>();

            var targetPositionInScreen = cameraManager.PlayerCamera.WorldToScreenPoint(position);

            targetPositionInScreen.z = 0;

            var nguiManager = SingletonManager.Get<NguiManager>();

            var wigdetPositionOnScreen = targetPositionInScreen - nguiManager.ScreenCenter;

            wigdetPositionOnScreen *= nguiManager.AspectRatio;

            _root.transform.localPosition = wigdetPositionOnScreen;
        }


        /// <summary>
        /// Skipped while the widget is inactive in the hierarchy. Positive time shows the timer
        /// button and the lobby idle; zero or less shows the complete button and the plain idle.
        /// The animation is applied to both shapes and sent through the animation controller.
        /// </summary>
        private void UpdateState(int timeLeftAvailableGotcha)
        {
            if(_root == null || !_root.gameObject.activeInHierarchy)
            {
                return;
            }

            if (timeLeftAvailableGotcha > 0)
            {
                _root.buttonTimer.gameObject.SetActive(true);
                _root.buttonComplete.gameObject.SetActive(false);

                _animController.SendEvent(AnimationControlEvent.LobbyGotchaStoneIdleLobby, null);
                PlayAnimation("Idle_Lobby");
                PlayAnimationInLobby("Idle_Lobby");

            }
            else if (timeLeftAvailableGotcha <= 0)
            {
                _root.buttonTimer.gameObject.SetActive(false);
                _root.buttonComplete.gameObject.SetActive(true);

                _animController.SendEvent(AnimationControlEvent.LobbyGotchaStoneIdle, null);
                PlayAnimation("Idle");
                PlayAnimationInLobby("Idle");
            }
        }


        /// <summary>
        /// Hands the object to HudStateSwitcher under the given flag.
        /// </summary>
        private void RegisterGotchaWidgets(long hudStateType, GameObject widget)
        {
            SingletonManager.Get(out HudStateSwitcher hudManager);

            hudManager.Register(hudStateType,  widget);
        }
    }
}
