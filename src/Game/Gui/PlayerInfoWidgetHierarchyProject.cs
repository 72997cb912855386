/*
 * Holds inspector references for a player info widget with two parallel groups, health and armor.
 * Each group has a name label, damage and regen labels, a slider, and current and max value
 * labels.
 */
using UnityEngine;
using UI.Hierarchy;

namespace Game.Gui {
	public class PlayerInfoWidgetHierarchyProject : MonoBehaviour {

		public UILabel healthLabel;
		public UILabel damageLabel;
		public UILabel regenLabel;
		public UISlider healthSlider;

		public UILabel healthValueLabel;
		public UILabel healtValueMaxLabel;

		public UILabel armorLabel;
		public UILabel armorDamageLabel;
		public UILabel armorRegenLabel;
		public UISlider armorSlider;

		public UILabel armorValueLabel;
		public UILabel armorValueMaxLabel;

	}
}
