/*
 * Holds a shop category's numeric id and its title.
 */
namespace EvriNex.Gui
{
    public class ShopCategory
	{
		public int id;
		public string title;
	}
}
