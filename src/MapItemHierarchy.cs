/*
 * A scroll button holding a map entry's title, size, count grid, toggle, texture and preloader
 * container.
 */
using UnityEngine;

using UI.Hierarchy;

public class MapItemHierarchy : ScrollButtonBaseHierarchy {
	public UILabel title;
	public UILabel size;
	public UIGrid count;
	public UIToggle toggle;
	public UITexture texture;

	public UIWidget preloaderContainer;
}
