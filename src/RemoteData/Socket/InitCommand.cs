using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The first command on a match socket: who connects (the Lua session's user_id, pers_id
    /// and sid) and to which match (island_id).
    /// </summary>
    public class InitCommand : RemoteLuaCommand
    {
        private int islandId;

        public InitCommand(int islandId)
        {
            this.islandId = islandId;
            cmd = "init";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["island_id"] = islandId;
            if (!silent)
            {
                Log.Online("InitCommand: userId: {0}; persId: {1}; islandId: {2};", userId, persId, islandId);
            }
            return obj;
        }
    }
}
