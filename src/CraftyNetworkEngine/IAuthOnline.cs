using System;

namespace CraftyNetworkEngine
{
    /// <summary>
    /// The account session: who is signed in (UserId, SessionId, PersId), the Lua server
    /// of the entered server, and the auth events.
    /// </summary>
    public interface IAuthOnline
    {
        event Action LoginUpdated;
        event Action PersEnter;
        event Action<string, string> OnRebindAccount;

        string PersId { get; }
        string SessionId { get; }
        int UserId { get; }
        int ServerVersion { get; }
        string LuaServerUrl { get; }

        void SendRebindAccount(string login, string password);
    }
}
