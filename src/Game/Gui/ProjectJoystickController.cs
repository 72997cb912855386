/*
 * Drives an on-screen move joystick. The constructor instantiates the joystick prefab inside the
 * UI root's joystick container and enables it. Subscribe must be called next to fetch the NGUI
 * input manager and hook UpdateJoystick to its move-touch event; on mobile builds it also sets the
 * move shift and touch sensitivity. UpdateJoystick hides both parts when disabled, makes the stick
 * follow the current move touch near the foundation, or recentres both when there is no touch.
 * Clear removes the event subscription.
 */
using Game.Gui;
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils.Unity;
using EvriNex.Infrastructure;
using EvriNex.Managers;

namespace Game.Gui
{
    public class ProjectJoystickController
    {
        public bool enabled;
        public GameObject gameObject;

        MoveJoystickHierarchyProject moveJoystickHierarchy_;

        PrefabsManagerNGUI prefabsManager_;
        InputManagerNGUI inputManagerNgui_;
        InputManager inputManager_;
        UIRootHierarchy uiRoot;
        NguiManager nguiManager;
        private Vector3 vector3Zero_ = Vector3.zero;

        public ProjectJoystickController()
        {
            SingletonManager.Get<PrefabsManagerNGUI>(out prefabsManager_);

            SingletonManager.Get<NguiManager>(out nguiManager);
            uiRoot = nguiManager.UiRoot;
            moveJoystickHierarchy_ = prefabsManager_.InstantiateNGUIIn<MoveJoystickHierarchyProject>("UIMoveJoystickProject", uiRoot.MoveJoystickContainer.gameObject);
            gameObject = moveJoystickHierarchy_.gameObject;

            // Before Subscribe the input manager is still null, so this only records the flag and
            // leaves the sprites alone.
            Enable(true);
        }

        public void Subscribe()
        {
            SingletonManager.Get<InputManagerNGUI>(out inputManagerNgui_);

            SetMoveShiftTouch();

            inputManagerNgui_.MoveTouchUpdated += UpdateJoystick;
            // Runs once straight away so the joystick matches the current touch without waiting
            // for the first event.
            UpdateJoystick();

            // Touch sensitivity is copied from persisted user settings only on mobile builds and
            // only when an input manager is found.
            if (CompileConstants.MOBILE)
            {
                SingletonManager.Get<InputManager>(out inputManager_);

                if (inputManager_ != null)
                {
                    inputManager_.MobileInput.touchSensitivity = PersistanceManager.Get<PersistanceUserSettings>().touchSensitivity;
                }
            }
        }

        public void Enable(bool enable)
        {
            enabled = enable;

            // Skips the update before Subscribe, when UpdateJoystick would read a null input
            // manager.
            if (inputManagerNgui_ != null)
            {
                UpdateJoystick();
            }
        }

        public void UpdateJoystick()
        {
            if (!enabled)
            {
                SwitchActive(false);
                return;
            }

            SwitchActive(true);

            // Positioning needs both the foundation and the stick.
            if (moveJoystickHierarchy_.foundation == null || moveJoystickHierarchy_.stick == null)
            {
                return;
            }

            if (inputManagerNgui_.MoveTouch != null)
            {
                // First the stick jumps to the touch's screen position through the UI camera, then
                // its local position is recomputed against the foundation with a bound of 200.
                NGUIUtils.SetScreenPosition(moveJoystickHierarchy_.stick.transform, inputManagerNgui_.MoveTouch.position, uiRoot.UICamera);
                moveJoystickHierarchy_.stick.transform.localPosition = Vector3Utils.RestrictPos(moveJoystickHierarchy_.foundation.transform.localPosition, moveJoystickHierarchy_.stick.transform.localPosition, 200);
            }
            else
            {
                // With no touch, both parts return to the container's local origin.
                moveJoystickHierarchy_.foundation.transform.localPosition = vector3Zero_;
                moveJoystickHierarchy_.stick.transform.localPosition = vector3Zero_;
            }
        }

        public void SwitchActive(bool active)
        {
            // Does nothing when the hierarchy was never created.
            if (moveJoystickHierarchy_ == null)
            {
                return;
            }

          GameObjectUtils.SwitchActive(moveJoystickHierarchy_.foundation.gameObject, active);
          GameObjectUtils.SwitchActive(moveJoystickHierarchy_.stick.gameObject, active);
        }

        /// <summary>
        /// Call this when discarding the controller so the input manager stops invoking
        /// UpdateJoystick on it.
        /// </summary>
        public void Clear()
        {
            if (inputManagerNgui_ != null)
            {
                inputManagerNgui_.MoveTouchUpdated -= UpdateJoystick;
            }
        }

        /// <summary>
        /// On mobile, stores the foundation's screen position as the input manager's moveShift,
        /// converting from world space through the UI camera; calling it again picks up a moved
        /// foundation.
        /// </summary>
        public void SetMoveShiftTouch()
        {
          if (CompileConstants.MOBILE)
          {
            // Fetches the input manager itself, so it also works when called outside Subscribe.
            SingletonManager.Get<InputManagerNGUI>(out inputManagerNgui_);

            if (inputManagerNgui_ != null)
            {
              inputManagerNgui_.MobileInput.moveShift = uiRoot.UICamera.WorldToScreenPoint(moveJoystickHierarchy_.foundation.transform.position);
            }
          }
        }
    }
}
