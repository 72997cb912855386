/*
 * Holds inspector references to a watch ads window's title, description, button with its label,
 * and crystal widget with its label.
 */
using UnityEngine;

public class WatchAdsWindowHierarchy : MonoBehaviour {
	public UILabel title;
	public UILabel description;

	public UIButton button;
	public UILabel buttonLabel;

	public UIWidget crystalWidget;
	public UILabel crystalLabel;
}
