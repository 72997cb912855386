/*
 * Builds the sync request. It carries the client's slotsVersion under slots_version, together with
 * the shared cmd, ts, sig, user_id, pers_id and sid fields in one AMF object.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class SyncLuaCommand : RemoteLuaCommand
	{
		private int slotsVersion;
		
		public SyncLuaCommand(int slotsVersion)
		{
			this.slotsVersion = slotsVersion;
			cmd = "sync";
		}

		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject obj = GetAmfObject();

			obj.Properties["slots_version"] = (AmfDataStruct)slotsVersion;

			obj.Properties["cmd"] = (AmfDataStruct)cmd;
			obj.Properties["ts"] = (AmfDataStruct)ts;
			obj.Properties["sig"] = (AmfDataStruct)sig;
			obj.Properties["user_id"] = (AmfDataStruct)userId;
			obj.Properties["pers_id"] = (AmfDataStruct)persId;
			obj.Properties["sid"] = (AmfDataStruct)sid;

			// silent suppresses only the log line; the object is built and returned either way.
			if (!silent)
				Log.Online(ToString());

			return obj;
		}

		public override string ToString()
		{
			return string.Format("SyncLuaCommand: slotsVersion: {0};", slotsVersion);
		}
	}
}
