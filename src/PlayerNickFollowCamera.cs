/*
 * Keeps a nameplate turned toward the assigned camera while it is on screen, and fires
 * OnVisibilityChange only when the on-screen state flips.
 */
using System;
using UnityEngine;

public class PlayerNickFollowCamera : MonoBehaviour
{
    /// <summary>
    /// Defaults to an empty delegate, so invoking it needs no null check.
    /// </summary>
    public Action<bool> OnVisibilityChange = delegate(bool isVisible) { };

    public Camera gameCamera;

    private Transform _cachedTransform;
    private bool _isVisible;
    
    private void Awake()
    {
        _cachedTransform = transform;
    }

    private void Update()
    {
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        if(this.gameCamera == null)
        {
            return;
        }
        
        Vector3 screenPos = gameCamera.WorldToViewportPoint(_cachedTransform.position);

        // Viewport coordinates lie strictly between 0 and 1 when on screen. Points behind the
        // camera are not excluded by this test.
        bool visible = screenPos.x > 0f && screenPos.x < 1f && screenPos.y > 0f && screenPos.y < 1f;

        if(visible)
        {
            _cachedTransform.LookAt(gameCamera.transform);
        }

        // Raises the event only on a change, so listeners do not get a call every frame.
        if (this._isVisible != visible)
        {
            this._isVisible = visible;
            OnVisibilityChange(this._isVisible);
        }
    }
}
