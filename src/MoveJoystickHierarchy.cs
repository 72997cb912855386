/*
 * Holds the move joystick's widget references for scene wiring.
 */
using UnityEngine;

public class MoveJoystickHierarchy : MonoBehaviour {
    public UIWidget widget;
    public UIWidget foundation;
    public UIWidget stick;
}
