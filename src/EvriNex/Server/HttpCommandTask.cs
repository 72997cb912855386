using System;
using CompanyName.MagicCraft;
using RemoteData;

namespace EvriNex.Server
{
    /// <summary>
    /// One HTTP request in flight: the command, the URL it goes to, whether its failures stay
    /// silent, and what to call with the reply.
    /// </summary>
    public class HttpCommandTask
    {
        public RemoteCommand command;
        public string url;
        public bool silent;
        public Action<HTTPServiceEventArgs> completed;

        public HttpCommandTask(RemoteCommand command, string url, bool silent, Action<HTTPServiceEventArgs> completed)
        {
            this.command = command;
            this.url = url;
            this.silent = silent;
            this.completed = completed;
        }
    }
}
