/*
 * Pairs a skin id with a ctime value, read as int and double from the AMF keys skin_id and ctime.
 * It writes itself to Log.Online unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class SkinUpdateMessage : RemoteMessage
	{
		public int skinId;
		public double ctime;

		public SkinUpdateMessage(int skinId, double ctime)
		{
			this.skinId = skinId;
			this.ctime = ctime;
		}

		public SkinUpdateMessage()
		{
		}

		public override void Deserialize(AmfObject source, bool silent)
		{
			skinId = GetInt(source, "skin_id");
			ctime = GetDouble(source, "ctime");

			if (!silent)
			{
				Log.Online(ToString());
			}
		}

		public override string ToString()
		{
			return $"SkinUpdateMessage: skinId: {skinId}; ctime: {ctime};";
		}
	}
}
