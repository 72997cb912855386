/*
 * Holds inspector references to a map subwindow: content grid and scroll view, select, comeback
 * and close buttons with labels, a description, and a stub label.
 */
using UnityEngine;

using UI.Hierarchy;

public class MapSubWindowHierarchy : MonoBehaviour {
	public UIGrid contentsGrid;
	public UIScrollView scrollView;
	public UIButton selectButton;
	public UILabel selectButtonLabel;
	public UIButton comebackButton;
	public UILabel comebackButtonLabel;
	public UIButton closeButton;
	public UILabel closeButtonLabel;

	public UILabel descriptionLabel;

	public UIWidget descriptionWidget;

	public UILabel stubLabel;
}
