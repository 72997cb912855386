/*
 * Builds the server_enter request from a user id, session id and server id, all fixed at
 * construction. The sid is sent but kept out of the log line.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    public class ServerEnterCommand : RemoteCommand
    {
        private int userId;
        private string sid;
        private string serverId;

        /// <summary>
        /// serverId is a string, the same type that ServerMessage.id is read as, while userId is an
        /// int.
        /// </summary>
        public ServerEnterCommand(int userId, string sid, string serverId)
        {
            this.userId = userId;
            this.sid = sid;
            this.serverId = serverId;
            cmd = "server_enter";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["user_id"] = userId;
            obj.Properties["sid"] = sid;
            obj.Properties["server_id"] = serverId;
            if (!silent)
            {
                Log.Online("ServerEnterCommand: userId: {0}; serverId: {1};", userId, serverId);
            }
            return obj;
        }
    }
}
