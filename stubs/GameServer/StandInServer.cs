// Stand-in for the game's servers: one HTTP listener on 127.0.0.1 for the auth, Lua, statistics
// and content URLs, and a TCP listener for the PvP match socket. Given a folder, it keeps its
// accounts in a file there.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Interlace.Amf;

namespace GameServer
{
    public sealed class StandInServer : IDisposable
    {
        private const int MaxRequests = 16;

        private readonly HttpListener http_ = new HttpListener();
        private readonly SemaphoreSlim slots_ = new SemaphoreSlim(MaxRequests);
        private readonly CancellationTokenSource stop_ = new CancellationTokenSource();
        private State state_;
        private Auth auth_;
        private Lua lua_;
        private Match match_;

        public int Port { get; private set; }
        public int SocketPort { get { return match_.Port; } }
        public string AuthUrl { get { return Url("auth"); } }
        public string ContentUrl { get { return Url("public"); } }
        public string StatisticsUrl { get { return Url("stat"); } }
        internal string LuaUrl { get { return Url("lua"); } }

        private StandInServer()
        {
        }

        private string Url(string path)
        {
            return "http://127.0.0.1:" + Port + "/" + path + "/";
        }

        /// <summary>
        /// With tutorial set, the content serves TUTORIAL_ENABLED 1, so a new player starts in the tutorial level.
        /// </summary>
        public static StandInServer Start(int port = 0, string folder = null, bool tutorial = false)
        {
            var server = new StandInServer();
            string data = Path.Combine(AppContext.BaseDirectory, "GameServerData", "content.json");
            server.state_ = new State(new Content(data, tutorial), folder == null ? null : Path.Combine(folder, "StandInServer.json"));
            server.match_ = new Match(server.state_);
            server.auth_ = new Auth(server.state_, server);
            server.lua_ = new Lua(server.state_, server.match_);
            server.match_.Lua = server.lua_;
            server.Port = port != 0 ? port : FreePort();
            server.http_.Prefixes.Add("http://127.0.0.1:" + server.Port + "/");
            server.http_.Start();
            new Thread(server.Listen) { IsBackground = true, Name = "StandInServer.Http" }.Start();
            return server;
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Listen()
        {
            while (!stop_.IsCancellationRequested)
            {
                HttpListenerContext context;
                try
                {
                    context = http_.GetContext();
                    slots_.Wait(stop_.Token);
                }
                catch (Exception)
                {
                    return;
                }
                Task.Run(() =>
                {
                    try
                    {
                        Handle(context);
                    }
                    finally
                    {
                        slots_.Release();
                    }
                });
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimStart('/');
            byte[] body;
            string type = "application/x-amf";
            try
            {
                if (path.StartsWith("public/"))
                {
                    body = state_.Content.Get(path.Substring("public/".Length), out type);
                }
                else
                {
                    AmfObject request = AmfReader.Read(ReadAll(context.Request.InputStream)).AmfObjectValue;
                    AmfObject reply;
                    lock (state_)
                    {
                        reply = path.StartsWith("auth/") ? auth_.Handle(request)
                            : path.StartsWith("lua/") ? lua_.Handle(request)
                            : path.StartsWith("stat/") ? Stat(request)
                            : null;
                        state_.Save();
                    }
                    body = reply == null ? null : AmfWriter.Write(reply);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[StandInServer] " + path + ": " + e);
                body = null;
                context.Response.StatusCode = 500;
            }
            if (body == null && context.Response.StatusCode != 500)
            {
                context.Response.StatusCode = 404;
            }
            try
            {
                context.Response.ContentType = type;
                body = body ?? new byte[0];
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        /// <summary>
        /// Takes a batch of stat events, one line each.
        /// </summary>
        private static AmfObject Stat(AmfObject request)
        {
            foreach (AmfObject e in Amf.Items(request, "events"))
            {
                Console.WriteLine("[StandInServer] stat_event: event_id: " + Amf.Int(e, "event_id") + "; user_id: " + Amf.Int(request, "user_id")
                    + "; udid: " + Amf.Str(request, "udid") + "; first_load: " + Amf.Int(e, "first_load") + ";");
            }
            return Amf.Obj("status", 0);
        }

        private static byte[] ReadAll(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return buffer.ToArray();
        }

        public void Dispose()
        {
            stop_.Cancel();
            try
            {
                http_.Close();
            }
            catch (Exception)
            {
            }
            match_.Dispose();
            lock (state_)
            {
                state_.Save();
            }
        }
    }
}
