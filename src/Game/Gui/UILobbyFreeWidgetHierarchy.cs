/*
 * Holds the inspector-assigned label and two buttons of the lobby free widget.
 */
using UnityEngine;

namespace Game.Gui
{
	public class UILobbyFreeWidgetHierarchy : MonoBehaviour
	{
		public UILabel label;
		public UIButton buttonMon;
		public UIButton buttonBubble;
	}
}
