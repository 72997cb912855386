/*
 * Holds inspector references to a nickname window's title, its text input with label, and the
 * reroll, OK and choose-mine buttons with their labels.
 */
using UnityEngine;

using UI.Hierarchy;

namespace Game.Gui {
	public class NicknameWindowHierarchyProject : MonoBehaviour {

		public UILabel titleLabel;

		public UIInput input;
		public UILabel inputLabel;		

		public UIButton rerollButton;

		public UIButton okButton;
		public UILabel okButtonLabel;

		public UIButton chooseMineButton;
		public UILabel chooseMineButtonLabel;
	}
}
