using CraftyNetworkEngine;
using Interlace.Amf;

namespace RemoteData
{
    /// <summary>
    /// A command to the Lua (game) server: besides cmd, ts and sig it carries the session of the
    /// auth server, user_id, pers_id and sid, taken when the command is made.
    /// </summary>
    public class RemoteLuaCommand : RemoteCommand
    {
        public int userId;
        public string persId;
        public string sid;

        public RemoteLuaCommand()
        {
            IAuthOnline auth;
            if (SingletonManager.TryGet(out auth))
            {
                userId = auth.UserId;
                persId = auth.PersId;
                sid = auth.SessionId;
            }
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["user_id"] = userId;
            obj.Properties["pers_id"] = persId;
            obj.Properties["sid"] = sid;
            return obj;
        }
    }
}
