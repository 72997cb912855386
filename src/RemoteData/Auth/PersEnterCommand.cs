/*
 * Builds the pers_enter request that enters the chosen character. It sends the user id, character
 * id and session id, and logs all but the session id unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    public class PersEnterCommand : RemoteCommand
    {
        private int userId;
        private string persId;
        private string sid;

        public PersEnterCommand(int userId, string persId, string sid)
        {
            this.userId = userId;
            this.persId = persId;
            this.sid = sid;
            cmd = "pers_enter";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["user_id"] = userId;
            obj.Properties["pers_id"] = persId;
            obj.Properties["sid"] = sid;
            if (!silent)
            {
                Log.Online("PersEnterCommand: userId: {0}; persId: {1};", userId, persId);
            }
            return obj;
        }
    }
}
