/*
 * Builds the upgrade_artikul request. The constructor stores the artikul id and sets cmd.
 * Serialize writes artikul_id and the shared cmd, ts, sig, user_id, pers_id and sid values into an
 * AMF object and returns it.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class UpgradeArtikulLuaCommand : RemoteLuaCommand
	{
		private int artikulId;
		
		public UpgradeArtikulLuaCommand(int artikulId)
		{
			this.artikulId = artikulId;
			cmd = "upgrade_artikul";
		}

		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject obj = GetAmfObject();

			obj.Properties["artikul_id"] = (AmfDataStruct)artikulId;

			obj.Properties["cmd"] = (AmfDataStruct)cmd;
			obj.Properties["ts"] = (AmfDataStruct)ts;
			obj.Properties["sig"] = (AmfDataStruct)sig;
			obj.Properties["user_id"] = (AmfDataStruct)userId;
			obj.Properties["pers_id"] = (AmfDataStruct)persId;
			obj.Properties["sid"] = (AmfDataStruct)sid;

			if (!silent)
				Log.Online(ToString());

			// The caller receives the object; this method does not send it.
			return obj;
		}

		public override string ToString()
		{
			return string.Format("UpgradeArtikulLuaCommand: artikulId: {0};", artikulId);
		}
	}
}
