/*
 * Holds the tutorial overlay's hole sprites, four positioned labels, four directional arrows and
 * root widget.
 */
using UnityEngine;

public class UITutorialWidgetHierarchy : MonoBehaviour {
	public UISprite holeLabel;
	public UISprite holeArrow;

	public UILabel labelCenter;
	public UILabel labelLeft;
	public UILabel labelRight;
	public UILabel labelSide;

	public UITutorialArrowHierarchy arrowTop;
	public UITutorialArrowHierarchy arrowBottom;
	public UITutorialArrowHierarchy arrowLeft;
	public UITutorialArrowHierarchy arrowRight;
	public UIWidget widget;
}
