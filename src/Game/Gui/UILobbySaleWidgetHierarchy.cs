/*
 * Component whose public fields reference the lobby sale widget's root, icon, title and timer.
 */
using UnityEngine;

namespace Game.Gui
{
	public class UILobbySaleWidgetHierarchy : MonoBehaviour
	{
		public UIWidget widget;
		public UITexture iconSale;
		public UILabel title;
		public UILabel timer;
	}
}
