/// <summary>
/// References for one shop entry: button, price, name, new label, icon, preview, background,
/// selection toggle and lock sprite.
/// </summary>
public class ShopItemHierarchy: ScrollButtonBaseHierarchy
{
	public UIButton button;
	public UILabel price;
	public UILabel itemName;
	public UILabel newLabel;
	public UITexture icon;
	public UITexture preview;
	public UISprite backgroundSprite;
	public UIToggle selectionToggle;
	public UISprite lockSprite;
}
