/*
 * Holds inspector references to a wear experience widget's root, xp and level labels, and slider.
 */
using UnityEngine;

public class WearEXPWidgetHierarchy : MonoBehaviour {
	public UIWidget widget;
	public UILabel xpLabel;
	public UILabel levelLabel;
	public UISlider slider;
}
