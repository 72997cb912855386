/*
 * Holds one content row that links a sale_id to an inapp_id, and registers it under its own id as
 * intKey.
 */
using SolleTo.Content;

namespace Content
{
	public class SaleInappsEntries : ContentItem
	{
		public int id;
		public int sale_id;
		public int inapp_id;

		public override void Deserialize()
		{
			id = TryGetInt(ContentKeys.id);
			intKey = id;
			sale_id = TryGetInt(ContentKeys.sale_id);
			inapp_id = TryGetInt(ContentKeys.inapp_id);
			base.Deserialize();
		}
	}
}
