/*
 * Holds inspector references to a battle stats counter: a root widget, widget and label pairs for
 * playmates, kills and scores, and a button.
 */
using UnityEngine;

namespace Game.Gui{
	public class UIBattleStatsCounterWidgetHierarchyProject : MonoBehaviour {

		public UIWidget widget;

		public UIWidget playmatesCountWidget;
		public UILabel  playmatesCountLabel;

		public UIWidget killCountWidget;
		public UILabel  killCountLabel;

		public UIWidget scoresCountWidget;
		public UILabel  scoresCountLabel;

		public UIButton button;
	}
}
