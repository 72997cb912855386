using UnityEngine;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Touch input: the left part of the screen moves the player (a joystick centred at moveShift),
    /// the rest turns the view, scaled by the sensitivity settings.
    /// </summary>
    public class MobileInput
    {
        public float touchSensitivity = 1f;
        public float touchAcceleration;
        /// <summary>
        /// Scales the sensitivity, e.g. while zoomed.
        /// </summary>
        public float touchSensitivityCoeff = 1f;
        public bool lockMove;
        public Vector3 moveShift;

        /// <summary>
        /// A finger turning the view now.
        /// </summary>
        public bool HasRotate { get; internal set; }

        /// <summary>
        /// How far the view finger moved this frame, in screen pixels scaled by touchSensitivity
        /// and touchSensitivityCoeff: what the view turns by.
        /// </summary>
        public Vector2 RotateDelta { get; internal set; }

        public bool IsInInputZone(Vector2 position, MobileInputType type)
        {
            bool inMoveZone = position.x < Screen.width * 0.5f;
            return type == MobileInputType.Move ? inMoveZone && !lockMove : !inMoveZone;
        }
    }
}
