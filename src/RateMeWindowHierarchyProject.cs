/*
 * Holds inspector references for a rate window. It has smile and sad containers with their labels,
 * two close buttons with labels, empty and full star sprites, and star buttons.
 */
using UnityEngine;

using UI.Hierarchy;

public class RateMeWindowHierarchyProject : MonoBehaviour {
	public UIWidget smileContainer;
	public UIWidget sadContainer;

	public UIButton closeOkButton;
	public UILabel closeOkLabel;

	public UIButton closeOutsideButton;
	public UILabel closeOutsideLabel;

	public UILabel smileTitle;
	public UILabel smileInfo1;
	public UILabel smileInfo2;

	public UILabel sadTitle;
	public UILabel sadInfo;

	public UISprite emptyStar;
	public UISprite fullStar;

	public UIButton[] starsButtons;
}
