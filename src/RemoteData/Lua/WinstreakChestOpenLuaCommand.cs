/*
 * Builds the winstreak_chest_open request. The constructor stores the stage and sets cmd.
 * Serialize writes stage and the shared cmd, ts, sig, user_id, pers_id and sid fields into an AMF
 * object.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class WinstreakChestOpenLuaCommand : RemoteLuaCommand
	{
		private int stage;
		
		public WinstreakChestOpenLuaCommand(int stage)
		{
			this.stage = stage;
			cmd = "winstreak_chest_open";
		}

		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject obj = GetAmfObject();

			// stage is sent as an int exactly as passed to the constructor.
			obj.Properties["stage"] = (AmfDataStruct)stage;

			obj.Properties["cmd"] = (AmfDataStruct)cmd;
			obj.Properties["ts"] = (AmfDataStruct)ts;
			obj.Properties["sig"] = (AmfDataStruct)sig;
			obj.Properties["user_id"] = (AmfDataStruct)userId;
			obj.Properties["pers_id"] = (AmfDataStruct)persId;
			obj.Properties["sid"] = (AmfDataStruct)sid;

			if (!silent)
				Log.Online(ToString());

			return obj;
		}

		public override string ToString()
		{
			return string.Format("WinstreakChestOpenLuaCommand: stage: {0};", stage);
		}
	}
}
