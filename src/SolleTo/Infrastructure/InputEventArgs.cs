/*
 * Carries one input event's data: positions, raycast hit, key, scroll delta, optional alpha,
 * MobileInputType and a writable used flag.
 */
using System;
using UnityEngine;

namespace SolleTo.Infrastructure
{
    public class InputEventArgs : EventArgs
    {
        public int? alpha;
        public RaycastHit hit;
        public Vector2 holdStartPosition ;
        public KeyCode keyCode;
        public Vector2 pointerPosition ;
        public Vector2 currentPosition ;
        public float scrollDelta;
        public bool used;
        public MobileInputType type;
    }
}
