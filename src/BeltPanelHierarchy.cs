/*
 * Exposes serialized references to the belt panel's widgets, table and a description label with
 * its alpha tween.
 */
using UnityEngine;

public class BeltPanelHierarchy : MonoBehaviour {
	public UIWidget widget;
	public UIWidget BeltWidget;
	public UITable Table;

	public UILabel DescriptionLabel;
	public TweenAlpha DescriptionTween;
}
