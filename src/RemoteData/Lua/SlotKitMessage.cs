/*
 * Describes one kit slot: key, kit id, slot id, artikul id and count, plus optional wear and tmp
 * values, all read from AMF fields.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class SlotKitMessage : RemoteMessage
	{
		public string key;
		public int kitId;
		public string slotId;
		public int artikulId;
		public int count;

		public int wear;
		public int tmp;

		/// <summary>
		/// wear and tmp are not parameters, so they stay 0 here.
		/// </summary>
		public SlotKitMessage(string key, int kitId, string slotId, int artikulId, int count)
		{
			this.key = key;
			this.kitId = kitId;
			this.slotId = slotId;
			this.artikulId = artikulId;
			this.count = count;
		}

		public SlotKitMessage()
		{
		}

		/// <summary>
		/// Unlike the other messages, this Deserialize never calls Log.Online, so silent has no
		/// effect.
		/// </summary>
		public override void Deserialize(AmfObject source, bool silent)
		{
			key = GetString(source, "key");
			kitId = GetInt(source, "kit_id");
			slotId = GetString(source, "slot_id");
			artikulId = GetInt(source, "artikul_id");
			// count comes from the AMF key cnt.
			count = GetInt(source, "cnt");
			wear = GetInt(source, "wear", isOptional: true);
			tmp = GetInt(source, "tmp", isOptional: true);
		}

		public override string ToString()
		{
			return $"SlotKitMessage: key: {key}; kitId: {kitId}; slotId: {slotId}; artikulId: {artikulId}; count: {count}; " +
				   $"wear: {wear}; tmp: {tmp};";
		}
	}
}
