/*
 * Integer codes for shop item types: melee 0, ranged 1, other 2.
 */
namespace EvriNex.Gui
{
    public class ShopItemTypes
	{
		public const int Melee = 0;
		public const int Ranged = 1;
		public const int Other = 2;
	}
}
