/*
 * Holds references to a crystal widget's button, label and background.
 */
using UnityEngine;

namespace EvriNex.Gui
{
	public class CrystalWidgetHierarchy : MonoBehaviour
	{
		public UIButton button;
		public UILabel crystalLabel;
		public UIWidget background;
	}
}
