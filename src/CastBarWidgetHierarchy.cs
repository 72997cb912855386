/*
 * Exposes serialized references to a cast bar's widget, progress slider and label.
 */
using UnityEngine;


public class CastBarWidgetHierarchy : MonoBehaviour
{
	public UIWidget Widget;
	public UISlider Slider;
	public UILabel Label;
}
