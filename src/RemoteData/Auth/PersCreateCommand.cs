/*
 * Builds the pers_create request from the user id and session id, with an optional name.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    /// <summary>
    /// Creates a character; name is sent only when set, otherwise the server names it.
    /// </summary>
    public class PersCreateCommand : RemoteCommand
    {
        private int userId;
        private string sid;
        public string name;

        public PersCreateCommand(int userId, string sid)
        {
            this.userId = userId;
            this.sid = sid;
            cmd = "pers_create";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["user_id"] = userId;
            obj.Properties["sid"] = sid;
            // Only null omits the key; an empty string is still sent as an empty name.
            if (name != null)
            {
                obj.Properties["name"] = name;
            }
            if (!silent)
            {
                // The name is logged even when null; the session id is not.
                Log.Online("PersCreateCommand: userId: {0}; name: {1};", userId, name);
            }
            return obj;
        }
    }
}
