/*
 * Holds the grid of a window that shows a list.
 */
using UnityEngine;

public class UIWindowWithListHierarchy : MonoBehaviour {
	public UIGrid grid;
}
