using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CraftyNetworkEngine;
using EvriNex.Server;
using Interlace.Amf;
using RemoteData;
using RemoteData.Broad;
using SolleTo.Infrastructure;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class HttpOnlineManagerTests : IDisposable
    {
        private readonly HttpListener listener_ = new HttpListener();
        private readonly ConcurrentQueue<byte[]> replies_ = new ConcurrentQueue<byte[]>();
        private readonly string url_;
        private readonly HttpOnlineManager http_;

        public HttpOnlineManagerTests()
        {
            // Port 0 has the system choose a free port. The probe is stopped so that HttpListener
            // can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            url_ = "http://127.0.0.1:" + port + "/lua/";
            listener_.Prefixes.Add(url_);
            listener_.Start();
            new Thread(Serve) { IsBackground = true }.Start();

            UnityStandIn.PlayerLoop.Reset();
            SingletonManager.Dispose();
            SingletonManager.Add<UnityEvent>();
            SingletonManager.Add<HttpService>();
            http_ = SingletonManager.Add<HttpOnlineManager>();
            SingletonManager.InitiatePhase(SingletonManagerCore.SingletonPhase.Init);
        }

        public void Dispose()
        {
            listener_.Stop();
            SingletonManager.Dispose();
            UnityStandIn.PlayerLoop.Reset();
        }

        private void Serve()
        {
            while (listener_.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener_.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                byte[] reply;
                // Takes the next queued reply, which each test enqueues before it sends.
                replies_.TryDequeue(out reply);
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        private static byte[] Reply(int status, string error)
        {
            AmfObject reply = new AmfObject();
            reply.Properties["status"] = status;
            reply.Properties["error"] = error;
            return AmfWriter.Write(reply);
        }

        private void SendPingAndWait(Func<bool> answered)
        {
            // The reply callback does nothing; results are seen through the handlers and events
            // that the test sets up.
            http_.Send<RemoteMessage>(new PingLuaCommand(), args => { }, url_);
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!answered() && DateTime.Now < end)
            {
                // Frames are pumped on this thread while waiting. The ten-second end keeps a
                // missing reply from hanging the test.
                UnityStandIn.PlayerLoop.Frame();
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void StatusesGoToHandlersThenUnhandledError()
        {
            int handled = 0;
            int unhandled = 0;
            // The handler counts and claims only status 603; ++handled > 0 both increments and
            // returns true.
            http_.SubscribeToStatus((status, error) => status == 603 && ++handled > 0);
            http_.UnhandledError += (status, task) => unhandled = status;

            replies_.Enqueue(Reply(603, "blocked"));
            SendPingAndWait(() => handled > 0);
            Assert.Equal(1, handled);
            Assert.Equal(0, unhandled);

            // No handler returns true for 1234, so it goes to UnhandledError and handled stays 1.
            replies_.Enqueue(Reply(1234, "odd"));
            SendPingAndWait(() => unhandled != 0);
            Assert.Equal(1234, unhandled);
            Assert.Equal(1, handled);
        }

        [Fact]
        public void UnreadableReplyIsParseError()
        {
            bool parseError = false;
            http_.ParseError += () => parseError = true;

            // Two plain bytes are not a readable AMF reply, so ParseError is expected.
            replies_.Enqueue(new byte[] { (byte)'o', (byte)'k' });
            SendPingAndWait(() => parseError);

            Assert.True(parseError);
        }
    }
}
