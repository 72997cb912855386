/*
 * Holds inspector references to one reward item's widget, text, icon, background, button and count
 * label.
 */
using UnityEngine;

public class RewardItemHierarchy : MonoBehaviour {
	public UIWidget Item;
	public UILabel ItemText;
	public UITexture ItemIcon;
	public UISprite ItemBack;
	public UIButton ItemButton;
	
	public UILabel Count;
}
