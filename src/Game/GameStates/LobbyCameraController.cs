/*
 * Moves the lobby camera between a player view and a gotcha view, both stored as transforms on a
 * prefab. Init must be called first: it loads the placeholder prefab, takes the camera transform,
 * sets the lobby field of view and snaps to the player view. Both moves pass a target pose, a
 * duration and a callback to BlendCameraPosition. Dispose kills any DOTween tweens on the camera.
 */
using System;
using EvriNex.Content;
using SolleTo.Infrastructure;
using DG.Tweening;
using UnityEngine;

namespace Game.GameStates
{
    public sealed partial class LobbyCameraController: IDisposable
    {
        Transform _cameraTransform;
        LobbyCameraPlaceholders _cameraPlaceholders;
        
        public void Init()
        {
            InitCameraEnv();
        }

        public void Dispose()
        {
            if(_cameraTransform != null)
                _cameraTransform.DOKill();
        }

        public void SetCameraToPlayerTransform(bool isForce = false, Action complete = null)
        {
            // Forcing replaces the configured duration with 0.01, an almost instant jump; Init
            // uses this for the first placement.
            var time = !isForce ? _cameraPlaceholders.timeCameraToPlayerVierw : 0.01f;
            BlendCameraPosition(_cameraPlaceholders.cameraToPlayerVierw.position,
                                _cameraPlaceholders.cameraToPlayerVierw.rotation,
                                time, complete);
        }

        public void SetCameraToGotchaTransform(Action complete = null)
        {
            BlendCameraPosition(_cameraPlaceholders.cameraToGotchaVierw.position,
                                _cameraPlaceholders.cameraToGotchaVierw.rotation,
                                _cameraPlaceholders.timeCameraToGotchaVierw, complete);
        }

        #region private
        
        void InitCameraEnv()
        {
            var prefabManager = SingletonManager.Get<PrefabsManager>();
            
            _cameraPlaceholders = prefabManager.GetPrefab<LobbyCameraPlaceholders>("LobbyCameraPosition");
            
            var cameraManager = SingletonManager.Get<CameraManager>();
            _cameraTransform = cameraManager.Transform;
            // Clearing the parent makes the camera a root object, so its pose no longer follows
            // its former parent.
            _cameraTransform.parent = null;
            cameraManager.PlayerCamera.fieldOfView = GameEngineContentMap.ClientSettings.cameraFOVLobby;

            SetCameraToPlayerTransform(true);
        }
        
        #endregion private
    }
}
