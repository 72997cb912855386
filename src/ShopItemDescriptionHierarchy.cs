/*
 * Holds the widgets of a shop item description: title, description, icon, price and currency icon.
 */
using UnityEngine;

public class ShopItemDescriptionHierarchy : MonoBehaviour
{
	public UILabel itemTitle;
	public UILabel itemDescription;
	public UISprite itemIcon;
	public UILabel price;
	public UISprite currencyIcon;
}
