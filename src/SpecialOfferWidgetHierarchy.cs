/*
 * Holds inspector references to a special offer widget's root, title, timer, texture and button.
 */
using UnityEngine;

public class SpecialOfferWidgetHierarchy : MonoBehaviour {
	public UIWidget widget;

	public UILabel titleLabel;
	public UILabel timerLabel;

	public UITexture texture;
	public UIButton button;
}
