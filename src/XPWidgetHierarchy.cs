/*
 * Holds inspector references to an experience widget's root, xp and level labels, and slider.
 */
using UnityEngine;

public class XPWidgetHierarchy : MonoBehaviour {
	public UIWidget widget;
	public UILabel xpLabel;
	public UILabel levelLabel;
	public UISlider slider;
}
