/*
 * Holds inspector references to the move joystick's root widget and its foundation and stick
 * widgets.
 */
using UnityEngine;

namespace Game.Gui{
	public class MoveJoystickHierarchyProject : MonoBehaviour {

		public UIWidget widget;

		public UIWidget foundation;
		public UIWidget stick;
	}

}
