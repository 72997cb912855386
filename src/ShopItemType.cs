/// <summary>
/// Integer codes for shop item categories: weapon classes 1 to 7, then aid kits, armor, jewelry and
/// blocks 8 to 12.
/// </summary>
public class ShopItemType
{
    public const int Melee = 1;
    public const int Automatic = 2;
    public const int Sniper = 3;
    public const int Heavy = 4;
    public const int Shotguns = 5;
    public const int Pistols = 6;
    public const int Grenade = 7;
    public const int AidKit = 8;
    public const int Armor = 9;
    public const int Ring = 10;
    public const int Amulet = 11;
    public const int Blocks = 12;
}
