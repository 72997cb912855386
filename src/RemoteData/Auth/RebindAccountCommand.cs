/*
 * Builds the rebind_account request: the chosen login and password are sent together with the
 * current user id, character id and session id that identify the account being bound.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    /// <summary>
    /// Binds the guest account to a login and password of the player's choice.
    /// </summary>
    public class RebindAccountCommand : RemoteCommand
    {
        private string login;
        private string password;
        private int userId;
        private string persId;
        private string sid;

        public RebindAccountCommand(string login, string password, int userId, string persId, string sid)
        {
            this.login = login;
            this.password = password;
            this.userId = userId;
            this.persId = persId;
            this.sid = sid;
            cmd = "rebind_account";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["login"] = login;
            obj.Properties["password"] = password;
            obj.Properties["user_id"] = userId;
            obj.Properties["pers_id"] = persId;
            obj.Properties["sid"] = sid;
            if (!silent)
            {
                // Only the login and user id are logged; the password, character id and session id
                // stay out of the log, and silent skips logging.
                Log.Online("RebindAccountCommand: login: {0}; userId: {1};", login, userId);
            }
            return obj;
        }
    }
}
