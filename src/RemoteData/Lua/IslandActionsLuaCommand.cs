/*
 * Builds a request that sends a position together with a batch of actions on the island. Serialize
 * turns the position into a nested object and the actions into an array, then adds the shared
 * header fields.
 */
using System.CodeDom;
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData.Lua
{
	public class IslandActionsLuaCommand : RemoteLuaCommand 
	{ 
		private VectorMessage position;
		private RemoteAction[] actions;

		public IslandActionsLuaCommand(VectorMessage position, RemoteAction[] actions)
		{
			this.position = position;
			this.actions = actions;
			cmd = "island_actions";
		}

		public override AmfObject Serialize(bool silent = false)
		{
			AmfObject result = GetAmfObject();

			// position must not be null, because Serialize is called on it directly; its result is
			// stored as a nested object.
			result.Properties["position"] = position.Serialize();
			// The inherited GetAmfArray converts the actions array before it is stored.
			result.Properties["actions"] = GetAmfArray(actions);
			result.Properties["cmd"] = cmd;
			result.Properties["ts"] = ts;
			result.Properties["sig"] = sig;
			result.Properties["user_id"] = userId;
			result.Properties["pers_id"] = persId;
			result.Properties["sid"] = sid;
			
			if (!silent) 
				Log.Online (ToString ());
			
			return result;
		}

		public override string ToString() {
			// Passing "\n\t" to ArrayToString puts each action on its own indented line in the
			// log.
			return string.Format ("IslandActionsLuaCommand: position: {0};\n actions: {1}", position, actions.ArrayToString("\n\t")); 
		}

	}
}
