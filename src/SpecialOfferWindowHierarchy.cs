/*
 * Holds inspector references for a special offer window. These are root and rays widgets, a
 * texture, and title, description and bonus labels. They also include an available items grid,
 * time left labels, and a buy button with old and current price labels.
 */
using UnityEngine;

public class SpecialOfferWindowHierarchy : MonoBehaviour {
	public UIWidget Widget;
	public UIWidget RaysWidget;

	public UITexture Texture;

	public UILabel TitleLabel;
	public UILabel DescriptionLabel;
	public UILabel BonusAmountLabel;

	public UILabel AvailableItemsTextLabel;
	public UIGrid AvailableItemsRootGrid;

	public UILabel TimeLeftTitleLabel;
	public UILabel TimeLeftLabel;

	public UIButton BuyButton;
	public UILabel BuyButtonLabel;
	public UILabel OldPriceLabel;
	public UILabel PriceLabel;
}
