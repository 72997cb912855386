/*
 * Holds the inspector-assigned references for the lobby starterpack widget's root, icon, title and
 * timer.
 */
using UnityEngine;

namespace Game.Gui
{
	public class UILobbyStarterpackWidgetHierarchy : MonoBehaviour
	{
		public UIWidget widget;
		public UITexture icon;
		public UILabel title;
		public UILabel timer;
	}
}
