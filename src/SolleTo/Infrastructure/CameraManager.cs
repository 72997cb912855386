using System.Collections.Generic;
using UnityEngine;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// The game's camera: shown while nobody asks it hidden (SetVisiblePlease), with the
    /// checks on world positions the game needs.
    /// </summary>
    public class CameraManager : PermanentSingleton
    {
        protected GameObject cameraGameObject;

        private readonly HashSet<object> hiders_ = new HashSet<object>();

        public Camera PlayerCamera { get; protected set; }

        public RenderTexture RenderTexture { get; protected set; }

        public Transform Transform
        {
            get { return PlayerCamera.transform; }
        }

        public override void OnDataLoaded()
        {
            // Without a camera of its own the manager takes the scene's main camera.
            if (PlayerCamera == null)
            {
                PlayerCamera = Camera.main;
            }
        }

        /// <summary>
        /// The camera shows only while no requester wants it hidden.
        /// </summary>
        public void SetVisiblePlease(object requester, bool visible = true)
        {
            if (visible)
            {
                hiders_.Remove(requester);
            }
            else
            {
                hiders_.Add(requester);
            }
            Toggle(hiders_.Count == 0);
        }

        public bool ExistOnScreen(Vector3 position)
        {
            Vector3 viewport = PlayerCamera.WorldToViewportPoint(position);
            return viewport.z > 0f && viewport.x >= 0f && viewport.x <= 1f && viewport.y >= 0f && viewport.y <= 1f;
        }

        protected virtual void Toggle(bool enabled)
        {
            if (PlayerCamera != null)
            {
                PlayerCamera.enabled = enabled;
            }
        }

        protected void SetCameraAspectRatio(Camera camera, float ratio)
        {
            camera.rect = new Rect((1f - ratio) * 0.5f, 0f, ratio, 1f);
        }

        public override void Dispose()
        {
            if (cameraGameObject != null)
            {
                Object.Destroy(cameraGameObject);
            }
        }
    }
}
