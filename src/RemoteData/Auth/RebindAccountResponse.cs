/*
 * Reads the rebind-account reply into email and password. Both keys are required, so GetString
 * throws FormatException if either is missing, and the log line shows only email.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    public class RebindAccountResponse : RemoteMessage
    {
        public string email;
        public string password;

        public override void Deserialize(AmfObject source, bool silent)
        {
            email = GetString(source, "email");
            password = GetString(source, "password");
            if (!silent)
            {
                Log.Online("RebindAccountResponse: email: {0};", email);
            }
        }
    }
}
