/*
 * Holds inspector references to a zoom sprite, a panel and a container widget.
 */
using UnityEngine;

public class ZoomHierarchyProject : MonoBehaviour {
	public UISprite sprite;
	public UIPanel panel;
	public UIWidget container;
}
