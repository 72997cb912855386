/*
 * Base singleton that, once initialised, passes remote commands on to the shared sockets manager.
 */
using SolleTo.Infrastructure;
using RemoteData;

namespace CraftyNetworkEngine.Sockets
{
    public class SocketsOnlineManagerApi : Singleton
    {
        protected SocketsOnlineManager sockets;

        /// <summary>
        /// Init must run before Send, because sockets stays null until it does.
        /// </summary>
        public override void Init()
        {
            SingletonManager.Get<SocketsOnlineManager>(out this.sockets);
        }

        protected void Send(RemoteCommand command)
        {
            sockets.Send(command);
        }
    }
}
