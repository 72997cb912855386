/*
 * Holds the widgets of a character-creation scroll button and switches which currency icon and
 * toggle mark are visible.
 */
using UnityEngine;

public class CreateCharacterButtonHierarchy : ScrollButtonBaseHierarchy 
{
	public UIButton toggleButton;
	public UISprite toggleSprite;
	public UI2DSprite sprite;
	public UILabel priceLabel;
	public UIWidget priceWidget;
	public UISprite crystalsSprite;
	public UISprite coinsSprite;
	
	/// <summary>
	/// A type of 2 shows only the crystals icon and 1 shows only the coins icon; any other value
	/// hides both.
	/// </summary>
	public void SetMoneyType (int type)
	{
		crystalsSprite.gameObject.SetActive (type == 2);
		coinsSprite.gameObject.SetActive (type == 1);
	}
	
	public void SetToggle (bool isEnabled)
	{
		toggleSprite.gameObject.SetActive (isEnabled);
	}
}
