/*
 * Reads the login reply (session id, user id, server version and ctime) and logs all but the
 * session id unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    public class LoginResponse : RemoteMessage
    {
        public string sid;
        public int userId;
        public int serverVersion;
        public double ctime;

        public override void Deserialize(AmfObject source, bool silent)
        {
            sid = GetString(source, "sid");
            userId = GetInt(source, "user_id");
            serverVersion = GetInt(source, "server_version", true);
            ctime = GetDouble(source, "ctime");
            if (!silent)
            {
                Log.Online("LoginResponse: userId: {0}; serverVersion: {1}; ctime: {2};", userId, serverVersion, ctime);
            }
        }
    }
}
