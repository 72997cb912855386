/*
 * Toggles a weapon zoom on the player camera and shows a scope overlay, driven by HUD broadcaster
 * events. The constructor only builds the overlay and records the unzoomed field of view. Handlers
 * are attached by Resubscribe and removed by Dispose, and SetActiveZoom does nothing until
 * Subscribe has run. The cached data for the selected weapon sets the zoom factor and decides
 * between the scope overlay and an aiming pose. HUD state changes reapply the zoom in battle and
 * force it off elsewhere.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.Player;
using UnityEngine;

namespace Game.Gui
{
    public class ZoomHUDProject : HeadUpDisplay
    {
        private ZoomHierarchyProject _zoomHierarchy;
        private GameEngineHudBroadcaster _hudBroadcaster;
        private PlayerCameraManager _cameraManager;
        private MyPlayerManager _playerManager;
        private SlotManager _slotManager;
        private InputManager _inputManager;
        private bool _zooming;
        private float _defaultFOV;
        private bool isActionButtonPressed_;

        private ArtikulsEntries _artikulData;

        public ZoomHUDProject()
        {
            _zoomHierarchy = prefabsManager.InstantiateNGUIIn<ZoomHierarchyProject>("UIZoomScopeProject", nguiManager.UiRoot.gameObject);
            _zoomHierarchy.panel.depth = 0;
            
            SingletonManager.Get(out _cameraManager);
            // Read before any zoom is applied, so it is the unzoomed baseline that every later FOV
            // is derived from.
            _defaultFOV = _cameraManager.PlayerCamera.fieldOfView;

            hudStateSwitcher.Changed += HudStateSwitcherChanged;
            hudStateSwitcher.Register(HeadUpDiplayStateType.Battle, _zoomHierarchy.sprite);
            hudStateSwitcher.Register(HeadUpDiplayStateType.Battle, _zoomHierarchy.container);
        }

        private void HudStateSwitcherChanged()
        {
            // In battle the current zoom is reapplied; in other states it is turned off, which
            // also clears _zooming.
            if (hudStateSwitcher.SelectedType.Contains(HeadUpDiplayStateType.Battle))
            {
                SetActiveZoom(_zooming);
            }
            else
            {
                SetActiveZoom(false);
            }

            // Brings the overlay sprite and container back into line with _zooming after the state
            // change.
            if (_zoomHierarchy.sprite.gameObject.activeSelf != _zooming)
            {
                _zoomHierarchy.sprite.gameObject.SetActive(_zooming);
                _zoomHierarchy.container.gameObject.SetActive(_zooming);
            }
        }

        public override void Dispose()
        {
            Unsubscribe();
        }

        public override void Resubscribe()
        {
            // Unsubscribe runs before Subscribe, so handlers are never attached twice when
            // Resubscribe is called repeatedly.
            SetActiveZoom(false);
            Unsubscribe();
            Subscribe();
        }

        private void Subscribe()
        {
            SingletonManager.Get(out _hudBroadcaster);
            SingletonManager.Get(out _playerManager);
            // The slot and input managers are fetched with TryGet, so they may stay null.
            SingletonManager.TryGet(out _slotManager);
            SingletonManager.TryGet(out _inputManager);

            _hudBroadcaster.OnZoomButtonPressed += OnZoomButtonPressed;
            _hudBroadcaster.OnActiveSlotChanged += OnActiveSlotChanged;
            _hudBroadcaster.OnActionChanged += OnActionChanged;
            _hudBroadcaster.OnActionButtonPressed += HandleActionButtonPressed;
            _hudBroadcaster.OnActionButtonReleased += HandleActionButtonReleased;

            _playerManager.model.Died += OnPlayerDead;
        }

        private void Unsubscribe()
        {
            SetActiveZoom(false);
            if (_hudBroadcaster != null)
            {
                _hudBroadcaster.OnZoomButtonPressed -= OnZoomButtonPressed;
                _hudBroadcaster.OnActiveSlotChanged -= OnActiveSlotChanged;
                _hudBroadcaster.OnActionChanged -= OnActionChanged;
                _hudBroadcaster.OnActionButtonPressed -= HandleActionButtonPressed;
                _hudBroadcaster.OnActionButtonReleased -= HandleActionButtonReleased;
            }

            if (_playerManager != null)
            {
                _playerManager.model.Died -= OnPlayerDead;
            }
        }

        private void OnZoomButtonPressed()
        {
            SetActiveZoom(!_zooming);
        }

        private void HandleActionButtonPressed(BoolEventArguments args)
        {
            isActionButtonPressed_ = true;
        }

        private void HandleActionButtonReleased(BoolEventArguments args)
        {
            isActionButtonPressed_ = false;
        }


        private void OnActiveSlotChanged(int artikulSlotType, ArtikulsEntries artikul)
        {
            // The event arguments are ignored, and the selected slot is read instead. An empty
            // slot (artikul 0) or an unchanged weapon keeps the current zoom.
            if (_slotManager.SelectedSlot.artikul == 0 || ( _artikulData != null && _artikulData.id == _slotManager.SelectedSlot.artikul))
            {
                return;
            }

            GameEngineContentMap.Artikuls.TryGetValue((int) _slotManager.SelectedSlot.artikul,out _artikulData);
            // A new weapon always drops the zoom, so the next zoom uses the new weapon's data.
            SetActiveZoom(false);
        }

        private void OnPlayerDead()
        {
            SetActiveZoom(false);
        }

        private void OnActionChanged(int playerAction)
        {
            if (playerAction == PlayerActions.Dead)
            {
                SetActiveZoom(false);
            }
        }

        private void SetActiveZoom(bool zooming)
        {
            if (_playerManager == null)
            {
                return;
            }

            // While the player is dead and not zoomed, zooming in is refused; a zoom that is
            // already on can still be turned off.
            var isZoomInning = !_zooming && _playerManager.model.action == PlayerActions.Dead;
            if (isZoomInning)
            {
                return;
            }

            float fov = _defaultFOV;
            if (hudStateSwitcher.SelectedType.Contains(HeadUpDiplayStateType.Lobby))
            {
                // The lobby uses its configured FOV instead of the recorded default.
                fov = GameEngineContentMap.ClientSettings.cameraFOVLobby;
            }
        
            float scaleNormal = 1f;
            bool isAimingWeapon = false;

            if (_artikulData != null)
            {
                // The FOV is divided by weapon_fov: a value of 4 gives scaleNormal 0.25, so a 60
                // degree FOV zooms to 15. A value of 0 leaves the FOV unchanged.
                scaleNormal = _artikulData.weapon_fov != 0 ? 1.0f / _artikulData.weapon_fov : 1.0f;
                isAimingWeapon = _artikulData.is_weapon_aiming != 0;
            }

            _zooming = zooming;
            
            _cameraManager.PlayerCamera.fieldOfView = !_zooming ? fov : fov * scaleNormal;

            // For weapons that do not aim, zooming hides the weapon camera and shows the scope
            // overlay.
            if (!isAimingWeapon)
            {
                _cameraManager.WeaponCamera.gameObject.SetActive(!_zooming);
                _zoomHierarchy.sprite.gameObject.SetActive(_zooming);
                _zoomHierarchy.container.gameObject.SetActive(_zooming);
                _playerManager.model.isAimingState = _zooming;
            }
            else
            {
                _zoomHierarchy.sprite.gameObject.SetActive(false);
                _zoomHierarchy.container.gameObject.SetActive(false);
                _cameraManager.WeaponCamera.gameObject.SetActive(true);

                _playerManager.model.isAimingState = zooming;
                // With the action button up, uiAction is set to Aiming for one frame and reset to
                // None on the next update; a held button leaves it alone.
                if (!isActionButtonPressed_)
                {
                    _playerManager.model.uiAction = PlayerActions.Aiming;
                }

                UnityEvent.OnNextUpdate(() =>
                {
                    if (!isActionButtonPressed_)
                    {
                        _playerManager.model.uiAction = PlayerActions.None;
                    }
                });
            }

            if (_inputManager != null && _inputManager.MobileInput != null )
            {
                var zoomValue = _artikulData != null ? _artikulData.weapon_fov : 1f;
                // While zoomed, touch look uses weapon_fov as the sensitivity coefficient, 4 in
                // the example above; unzoomed it is 1.
                _inputManager.MobileInput.touchSensitivityCoeff = !_zooming ? 1.0f : zoomValue;
            }
            if (_hudBroadcaster != null)
            {
                // Listeners are told the final zoom state on every call that gets this far.
                _hudBroadcaster.SendZoomScopeChanged(_zooming);
            }
        }
    }
}
