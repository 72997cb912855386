/*
 * Builds the servers request, sending only the user id and session id beside the base envelope.
 * The sid is kept out of the log line.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    public class ServersCommand : RemoteCommand
    {
        private int userId;
        private string sid;

        public ServersCommand(int userId, string sid)
        {
            this.userId = userId;
            this.sid = sid;
            cmd = "servers";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["user_id"] = userId;
            obj.Properties["sid"] = sid;
            if (!silent)
            {
                Log.Online("ServersCommand: userId: {0};", userId);
            }
            return obj;
        }
    }
}
