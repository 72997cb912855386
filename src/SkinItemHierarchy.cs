/// <summary>
/// References for one skin entry: button, price, new label, images and two selection toggles.
/// </summary>
public class SkinItemHierarchy: ScrollButtonBaseHierarchy
{
	public UIButton button;
	public UILabel price;
	public UILabel newLabel;
	public UITexture image;
	public UITexture preivew;
	public UIToggle selectionToggle;
	public UIToggle currentlySelectedToggle;
}
