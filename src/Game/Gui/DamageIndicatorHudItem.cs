/*
 * One damage-direction indicator that turns toward its attacker and fades out. Setup stores both
 * players and a removal callback. Refresh resets alpha to 1 and tweens it to 0 over 1.5 seconds,
 * after which Remove passes the attacker's persId to that callback so the owner can destroy this
 * object. Every frame, Update points the widget toward the attacker on the horizontal plane, and
 * it removes the indicator early if either player is dead.
 */
using System;
using SolleTo.Infrastructure;
using EvriNex.Models;
using DG.Tweening;
using UnityEngine;

namespace Game.Gui
{
    public class DamageIndicatorHudItem : MonoBehaviour
    {
        public UIWidget widget;
        public UISprite indicator;

        private Transform _widgetTransform;
        private PlayerStatsModel _myPlayer;
        private PlayerStatsModel _attacker;
        private Action<string> _onRemove;
        private Tweener _tweener;
        private CameraManager _cameraManager;

        void Awake()
        {
            _widgetTransform = widget.transform;
        }

        public void Setup(PlayerStatsModel myPlayer, PlayerStatsModel attacker, Action<string> onRemove)
        {
            _myPlayer = myPlayer;
            _attacker = attacker;
            _onRemove = onRemove;
            
            SingletonManager.Get(out _cameraManager);
        }

        public void Refresh()
        {
            if (_tweener != null)
            {
                // Killing the running fade lets a new hit restart it from full alpha instead of
                // stacking two tweens.
                _tweener.Kill(false);
            }
            
            widget.alpha = 1f;
            _tweener = DOTween.To(() => widget.alpha, a => widget.alpha = a, 0f, 1.5f).OnComplete(() => Remove());
        }

        void Update()
        {
            if (_myPlayer == null || _attacker == null)
            {
                return;
            }

            if (_myPlayer.IsDead || _attacker.IsDead)
            {
                Remove();
                return;
            }

            Vector3 v1 = _cameraManager.Transform.forward;

            Vector3 v2 = _attacker.Position - _myPlayer.Position;
            // Zeroing y keeps the angle on the horizontal plane, so height differences do not
            // change the indicator's direction.
            v1.y = 0;
            v2.y = 0;

            float angle = Vector3Utils.SignedAngle(v1, v2, Vector3.up);

            // The angle is negated for the Z roll, so a signed angle of 90 gives a Z rotation of
            // -90.
            _widgetTransform.localRotation = Quaternion.Euler(0, 0, -angle);
        }

        public void Remove()
        {
            // An item whose Setup has not run has no attacker id to report.
            if (_attacker == null)
            {
                return;
            }
            
            if (_tweener != null)
            {
                _tweener.Kill(false);
                _tweener = null;
            }

            _onRemove(_attacker.persId);
        }
    }
}
