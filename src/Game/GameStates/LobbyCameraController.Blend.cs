using System;
using DG.Tweening;
using Extensions;
using UnityEngine;

namespace Game.GameStates
{
    public sealed partial class LobbyCameraController
    {
        private Tweener move_;

        /// <summary>
        /// Moves and turns the camera to the placeholder over time seconds, then calls complete. A
        /// new blend replaces the one running.
        /// </summary>
        private void BlendCameraPosition(Vector3 position, Quaternion rotation, float time, Action complete)
        {
            _cameraTransform.DOKill();
            if (move_ != null)
            {
                move_.Kill();
            }
            move_ = DOTween.To(() => _cameraTransform.position, value => _cameraTransform.position = value, position, time);
            _cameraTransform.DORotate(rotation.eulerAngles, time).OnComplete(() => complete.SafeInvoke());
        }
    }
}
