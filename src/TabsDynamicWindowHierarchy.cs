/*
 * Holds references to a tabbed window whose tabs are grid children.
 */
using UnityEngine;

public class TabsDynamicWindowHierarchy : MonoBehaviour {
	public UILabel title;
	public UIWidget background;
	public UIGrid tabsGrid;
	public UIWidget tabsWidget;
	public UIWidget contentContainer;
}
