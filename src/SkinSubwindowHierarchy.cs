/*
 * Holds the skin subwindow's grid, scroll view, description, buy button and moving sprite.
 */
using UnityEngine;

public class SkinSubwindowHierarchy: MonoBehaviour {
	public UIGrid ContentsGrid;
	public UIScrollView ScrollView;
	public UILabel DescriptionLabel;
	public UIButton BuyButton;
	public UILabel BuyButtonLabel;
	public UI2DSprite MovingSprite;
}
