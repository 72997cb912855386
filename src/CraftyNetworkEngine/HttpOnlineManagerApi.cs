/*
 * Base for feature managers that send remote commands. Init resolves the shared HttpOnlineManager
 * and both Send overloads forward to it, so a subclass must call base.Init before sending.
 */
using RemoteData;
using System;

namespace CraftyNetworkEngine {
    public class HttpOnlineManagerApi : Singleton {

        HttpOnlineManager httpOnlineManager;

        public HttpOnlineManagerApi() {
        }

        public override void Init() {
            base.Init();
            SingletonManager.Get(out httpOnlineManager);
        }

        protected void Send(RemoteCommand command, String url = null, bool silent = false) {
            httpOnlineManager.Send(command, url, silent);
        }

        /// <summary>
        /// T is the expected response message type, and evt receives the reply.
        /// </summary>
        protected void Send<T>(RemoteCommand command, Action<RemoteMessageEventArgs> evt, String url = null, bool silent = false) where T : RemoteMessage, new() {
            httpOnlineManager.Send<T>(command, evt, url, silent);            
        }
    }

}
