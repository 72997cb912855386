// Stand-in for the game's auth server: registration_guest, login, servers, server_enter.
using System.Linq;
using Interlace.Amf;

namespace GameServer
{
    internal sealed class Auth
    {
        private const string ServerId = "1";
        // The server version that the client is made for (it checks for 2 and later).
        private const int ServerVersion = 2;

        private readonly State state_;
        private readonly StandInServer server_;

        public Auth(State state, StandInServer server)
        {
            state_ = state;
            server_ = server;
        }

        public static AmfObject Status(int status, string error = null)
        {
            return Amf.Obj("status", status, "error", error);
        }

        public AmfObject Handle(AmfObject request)
        {
            Account account;
            switch (Amf.Str(request, "cmd"))
            {
                case "registration_guest":
                    account = state_.Register(Amf.Str(request, "udid"));
                    return Amf.Obj("status", 0, "sid", account.Sid, "user_id", account.UserId, "email", account.Email,
                        "passwd", account.Password, "ctime", Amf.Now());
                case "login":
                    account = state_.Login(Amf.Str(request, "login"), Amf.Str(request, "password"));
                    return account == null ? Status(501, "error_wrong_login")
                        : Amf.Obj("status", 0, "sid", account.Sid, "user_id", account.UserId, "server_version", ServerVersion, "ctime", Amf.Now());
                case "servers":
                    account = state_.Session(Amf.Int(request, "user_id"), Amf.Str(request, "sid"));
                    if (account == null)
                    {
                        return Status(601);
                    }
                    return Amf.Obj("status", 0,
                        "server_list", new[] { Amf.Obj("id", ServerId, "url", server_.LuaUrl) },
                        "pers_list", new[] { account.Pers }.Where(p => p != null).Select(p => Amf.Obj("pers_id", p.Id, "name", p.Name, "server_id", ServerId)));
                case "server_enter":
                    account = state_.Session(Amf.Int(request, "user_id"), Amf.Str(request, "sid"));
                    if (account == null)
                    {
                        return Status(601);
                    }
                    return Amf.Obj("status", 0, "url", server_.LuaUrl);
                default:
                    return Status(1000, "unknown command");
            }
        }
    }
}
