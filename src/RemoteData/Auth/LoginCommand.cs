/*
 * Builds the login request: the constructor fixes the credentials, device fields and command name,
 * and Serialize adds them as named properties to the base object.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    public class LoginCommand : RemoteCommand
    {
        private string login;
        private string password;
        private string pf;
        private string locale;
        private string udid;
        private string version;
        private string bundleId;
        /// <summary>
        /// Left at null and 0 unless set before Serialize.
        /// </summary>
        public string pushToken;
        public int notFromStore;

        public LoginCommand(string login, string password, string pf, string locale, string udid, string version, string bundleId)
        {
            this.login = login;
            this.password = password;
            this.pf = pf;
            this.locale = locale;
            this.udid = udid;
            this.version = version;
            this.bundleId = bundleId;
            cmd = "login";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            // Property names are the wire keys, so bundleId goes out as bundle_id.
            obj.Properties["login"] = login;
            obj.Properties["password"] = password;
            obj.Properties["pf"] = pf;
            obj.Properties["locale"] = locale;
            obj.Properties["udid"] = udid;
            obj.Properties["version"] = version;
            obj.Properties["bundle_id"] = bundleId;
            obj.Properties["push_token"] = pushToken;
            obj.Properties["not_from_store"] = notFromStore;
            if (!silent)
            {
                // The log line leaves out the password, udid and bundle id, and silent suppresses
                // it entirely.
                Log.Online("LoginCommand: login: {0}; pf: {1}; locale: {2}; version: {3};", login, pf, locale, version);
            }
            return obj;
        }
    }
}
