/*
 * Holds an inspector reference to the red mist screen's single widget.
 */
using UnityEngine;

namespace Game.Gui{
	public class RedMistScreenHierarchyProject : MonoBehaviour {

		public UIWidget widget;

	}

}
