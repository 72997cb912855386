using System;
using System.Collections.Generic;
using CompanyName.MagicCraft;
using EvriNex.Server;
using RemoteData;

namespace CraftyNetworkEngine
{
    /// <summary>
    /// Sends commands through HttpService and reads the replies. A reply with status 0 is read as
    /// the command's message type and handed to the handler. Any other status goes to the status
    /// handlers in the order they subscribed until one returns true; if none does, UnhandledError
    /// is raised. A reply that cannot be read raises ParseError. A command sent without a URL goes
    /// to the Lua server of the entered server.
    /// </summary>
    public class HttpOnlineManager : Singleton
    {
        public event Action<int, HttpCommandTask> UnhandledError;
        public event Action ParseError;

        private readonly List<Func<int, string, bool>> statusHandlers_ = new List<Func<int, string, bool>>();

        public void SubscribeToStatus(Func<int, string, bool> handler)
        {
            statusHandlers_.Add(handler);
        }

        public void Send(RemoteCommand command, string url = null, bool silent = false)
        {
            Send<RemoteMessage>(command, null, url, silent);
        }

        public void Send<T>(RemoteCommand command, Action<RemoteMessageEventArgs> handler, string url = null, bool silent = false) where T : RemoteMessage, new()
        {
            if (url == null)
            {
                url = SingletonManager.Get<IAuthOnline>().LuaServerUrl;
            }
            HttpCommandTask task = new HttpCommandTask(command, url, silent, args => HandleReply<T>(args, handler));
            SingletonManager.Get<HttpService>().Send(task);
        }

        private void HandleReply<T>(HTTPServiceEventArgs args, Action<RemoteMessageEventArgs> handler) where T : RemoteMessage, new()
        {
            if (args.status == HttpService.PARSE_ERROR)
            {
                ReportParseError();
                return;
            }
            if (!args.Success)
            {
                Log.Warning("[HttpOnlineManager] {0}: status {1}: {2}", args.task.command.cmd, args.status, args.error);
                for (int i = 0; i < statusHandlers_.Count; i++)
                {
                    if (statusHandlers_[i](args.status, args.error))
                    {
                        return;
                    }
                }
                if (UnhandledError != null)
                {
                    UnhandledError(args.status, args.task);
                }
                return;
            }
            T message = new T();
            try
            {
                message.Deserialize(args.amf, args.task.silent);
            }
            catch (FormatException e)
            {
                Log.Error("[HttpOnlineManager] {0}: {1}: {2}", args.task.command.cmd, typeof(T).Name, e.Message);
                ReportParseError();
                return;
            }
            if (handler != null)
            {
                handler(new RemoteMessageEventArgs(message));
            }
        }

        private void ReportParseError()
        {
            if (ParseError != null)
            {
                ParseError();
            }
        }
    }
}
