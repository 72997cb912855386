/*
 * Connect starts an asynchronous TCP connect. Poll, run on every Update, finishes it on the main
 * thread, takes the stream and starts a background reader for it. The reader decodes frames into
 * received_, and Poll drains that queue through Dispatch, then acts on a closure the reader
 * flagged, and finally expires commands in awaiting_. Each reader carries the generation_ it
 * started under, and Disconnect bumps that number, so a reader left from an earlier connection
 * drops its frames and errors instead of affecting the new one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Interlace.Amf;
using RemoteData;
using SolleTo.Infrastructure;
using UnityEngine;

namespace CraftyNetworkEngine.Sockets
{
    /// <summary>
    /// The match socket: TCP frames, each an AMF3 object after its length as a 4-byte big-endian
    /// integer. A frame whose ts is that of a command awaiting a reply is the reply: with status 0
    /// it goes to the command's ResponceRecieved, otherwise to BadStatus. Other frames are pushed
    /// messages, raised as CommandRecieved with their cmd. Frames are read on a thread and
    /// dispatched each frame on the main thread. While Idle only the replies to commands sent (and
    /// their timeouts) are handled, no pushed message; while freezed errors and closing are not
    /// reported.
    /// </summary>
    public class SocketsOnlineManager : Singleton
    {
        public event Action Connected;
        public event Action<string, AmfObject> CommandRecieved;
        public event Action<int> BadStatus;
        public event Action SocketsClosed;
        public event Action<string> SocketsError;

        public bool Idle;
        public bool freezed;

        private TcpClient client_;
        private NetworkStream stream_;
        private Task connecting_;
        /// <summary>
        /// generation_ and closed_ are volatile because the reader thread and Poll both use them.
        /// awaiting_ is a plain Dictionary, and the reader never touches it.
        /// </summary>
        private volatile int generation_;
        private volatile bool closed_;
        private readonly ConcurrentQueue<AmfObject> received_ = new ConcurrentQueue<AmfObject>();
        private readonly Dictionary<int, KeyValuePair<RemoteCommand, float>> awaiting_ = new Dictionary<int, KeyValuePair<RemoteCommand, float>>();

        public override void Init()
        {
            SingletonManager.Get<UnityEvent>().Subscribe(UnityEventType.Update, Poll);
        }

        public void Connect(string ip, int port)
        {
            // Disconnecting first closes any earlier client and makes its reader's generation
            // stale, so no old reply or queued frame reaches the new connection.
            Disconnect();
            client_ = new TcpClient();
            client_.NoDelay = true;
            connecting_ = client_.ConnectAsync(ip, port);
        }

        public void Disconnect()
        {
            // Bumping the generation before closing the client makes the read exception caused by
            // the close count as stale, so it does not set closed_.
            generation_++;
            if (client_ != null)
            {
                client_.Close();
            }
            client_ = null;
            stream_ = null;
            connecting_ = null;
            closed_ = false;
            awaiting_.Clear();
            AmfObject dropped;
            while (received_.TryDequeue(out dropped))
            {
            }
        }

        public void Send(RemoteCommand command)
        {
            // Without a stream (before the connect completes, after a failure, or after
            // Disconnect), the command is only logged and gets neither a reply nor a timeout.
            if (stream_ == null)
            {
                Log.Warning("[SocketsOnlineManager::Send] not connected, {0} dropped", command.cmd);
                return;
            }
            byte[] body = AmfWriter.Write(command.Serialize());
            byte[] frame = new byte[body.Length + 4];
            // Writes a big-endian length prefix: a 300-byte body (0x12C) gives header bytes 0, 0,
            // 1, 44, which Read joins back into 300.
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            try
            {
                stream_.Write(frame, 0, frame.Length);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
                return;
            }
            if (command.AwaitsResponce)
            {
                // Sent at Time.time 12.5 with a ResponceTimeout of 10, the command expires once
                // Time.time passes 22.5. A later command with the same ts replaces this entry.
                awaiting_[command.ts] = new KeyValuePair<RemoteCommand, float>(command, Time.time + command.ResponceTimeout);
            }
        }

        public void ReportError(string error)
        {
            Log.Error("[SocketsOnlineManager] {0}", error);
            if (!freezed && SocketsError != null)
            {
                SocketsError(error);
            }
        }

        private void Poll()
        {
            if (connecting_ != null && connecting_.IsCompleted)
            {
                Task connecting = connecting_;
                connecting_ = null;
                // A failed connect is reported and Poll returns early. stream_ stays null, so
                // nothing is dispatched and Sends are dropped until Connect is called again.
                if (connecting.IsFaulted)
                {
                    ReportError("connect: " + connecting.Exception.GetBaseException().Message);
                    return;
                }
                stream_ = client_.GetStream();
                StartReading(stream_, generation_);
                if (Connected != null)
                {
                    Connected();
                }
            }
            AmfObject obj;
            // stream_ is checked on every pass because a handler run by Dispatch may call
            // Disconnect, which nulls the stream and empties the queue. Frames already queued are
            // dispatched before a closure is acted on.
            while (stream_ != null && received_.TryDequeue(out obj))
            {
                Dispatch(obj);
            }
            if (closed_)
            {
                Disconnect();
                Log.Warning("[SocketsOnlineManager] the server closed the socket");
                if (!freezed && SocketsClosed != null)
                {
                    SocketsClosed();
                }
                return;
            }
            CheckTimeouts();
        }

        private void Dispatch(AmfObject obj)
        {
            AmfDataStruct value;
            string cmd = obj.Properties.TryGetValue("cmd", out value) ? (string)value : null;
            int status = obj.Properties.TryGetValue("status", out value) ? (int)value : 0;
            KeyValuePair<RemoteCommand, float> awaiting;
            if (obj.Properties.TryGetValue("ts", out value) && awaiting_.TryGetValue(value, out awaiting))
            {
                // The entry is removed whatever the status, so a failed reply also cancels its
                // timeout. With a nonzero status, the command's own handler is not called and the
                // frame goes on to the checks below.
                awaiting_.Remove(value);
                if (status == 0)
                {
                    awaiting.Key.ReportResponce(obj, status);
                    return;
                }
            }
            if (Idle)
            {
                return;
            }
            if (status != 0)
            {
                Log.Warning("[SocketsOnlineManager] {0}: status {1}", cmd, status);
                if (BadStatus != null)
                {
                    BadStatus(status);
                }
                return;
            }
            if (CommandRecieved != null)
            {
                CommandRecieved(cmd, obj);
            }
        }

        private void CheckTimeouts()
        {
            // Late commands are gathered first because removing from awaiting_ while enumerating
            // its Values would throw. The list is allocated only when something is late.
            List<RemoteCommand> late = null;
            foreach (KeyValuePair<RemoteCommand, float> awaiting in awaiting_.Values)
            {
                if (awaiting.Value < Time.time)
                {
                    (late ?? (late = new List<RemoteCommand>())).Add(awaiting.Key);
                }
            }
            if (late == null)
            {
                return;
            }
            foreach (RemoteCommand command in late)
            {
                awaiting_.Remove(command.ts);
                Log.Warning("[SocketsOnlineManager] no reply to {0} in {1} s", command.cmd, command.ResponceTimeout);
                command.ReportNoResponce();
            }
        }

        private void StartReading(NetworkStream stream, int generation)
        {
            Thread reader = new Thread(() => Read(stream, generation));
            reader.IsBackground = true;
            reader.Start();
        }

        private void Read(NetworkStream stream, int generation)
        {
            byte[] header = new byte[4];
            try
            {
                while (true)
                {
                    stream.ReadExactly(header, 0, 4);
                    int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
                    byte[] body = new byte[length];
                    stream.ReadExactly(body, 0, length);
                    AmfObject obj = AmfReader.Read(body).AmfObjectValue;
                    // The generation is checked after a whole frame is read, so a reader from a
                    // replaced connection drops that frame and exits.
                    if (generation != generation_)
                    {
                        return;
                    }
                    if (obj != null)
                    {
                        received_.Enqueue(obj);
                    }
                }
            }
            catch (Exception e)
            {
                if (generation == generation_)
                {
                    // ReadExactly throws EndOfStreamException when the stream ends before the
                    // requested bytes arrive. That case is not logged here, and Poll logs the
                    // closure instead.
                    if (!(e is EndOfStreamException))
                    {
                        Log.Warning("[SocketsOnlineManager] read: {0}", e.Message);
                    }
                    closed_ = true;
                }
            }
        }
    }
}
