/*
 * Holds UI references for one item entry: button, three labels, icon and background.
 */
using UnityEngine;

public class RecommendedItemHierarchy : MonoBehaviour
{
    public UIButton button;
    public UILabel price;
    public UILabel itemName;
    public UILabel buyLabel;
    public UI2DSprite sprite;
    public UISprite spriteBack;
}
