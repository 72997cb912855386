/*
 * Reads the guest-registration reply: session id, user id, email, password and ctime as a double.
 * Every key is required, so a partial reply throws FormatException, and the log line leaves out
 * sid and passwd.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    public class RegistrationGuestResponse : RemoteMessage
    {
        public string sid;
        public int userId;
        public string email;
        public string passwd;
        public double ctime;

        public override void Deserialize(AmfObject source, bool silent)
        {
            sid = GetString(source, "sid");
            userId = GetInt(source, "user_id");
            email = GetString(source, "email");
            passwd = GetString(source, "passwd");
            ctime = GetDouble(source, "ctime");
            if (!silent)
            {
                Log.Online("RegistrationGuestResponse: userId: {0}; email: {1}; ctime: {2};", userId, email, ctime);
            }
        }
    }
}
