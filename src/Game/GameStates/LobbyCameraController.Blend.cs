using System;
using DG.Tweening;
using UnityEngine;

namespace Game.GameStates
{
    public sealed partial class LobbyCameraController
    {
        /// <summary>
        /// Moves and turns the lobby camera to a placeholder over time; complete runs when it is there.
        /// </summary>
        void BlendCameraPosition(Vector3 position, Quaternion rotation, float time, Action complete)
        {
            _cameraTransform.DOKill();
            _cameraTransform.DORotate(rotation.eulerAngles, time);
            DOTween.To(() => _cameraTransform.position, value => _cameraTransform.position = value, position, time)
                .OnComplete(() =>
                {
                    if (complete != null)
                        complete();
                });
        }
    }
}
