/*
 * Holds one bonus item entry sent by the server. Deserialize copies the type_id, field, value and
 * value2 keys of an AMF object into the public fields, then logs ToString unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class BonusItemMessage : RemoteMessage
	{
		public string typeId;
		public string field;
		public int value;
		public int value2;
		
		public BonusItemMessage(
			string typeId, 
			string field,
			int value, 
			int value2)
		{
			this.typeId = typeId;
			this.field = field;
			this.value = value;
			this.value2 = value2;
		}

		/// <summary>
		/// Empty constructor for the Deserialize path, where the fields are filled after creation.
		/// </summary>
		public BonusItemMessage() {}

		public override void Deserialize(AmfObject source, bool silent)
		{
			typeId = GetString(source, "type_id", false);
			field = GetString(source, "field", false);
			value = GetInt(source, "value", false);
			value2 = GetInt(source, "value2", false);

			if (!silent)
				Log.Online(ToString());
		}

		public override string ToString()
		{
			return string.Format("BonusItemMessage: typeId: {0}; field: {1}; value: {2}; value2: {3};", typeId, field, value, value2);
		}
	}
}
