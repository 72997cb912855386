using System;
using System.Threading;
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData
{
    /// <summary>
    /// A request to a server: Serialize writes the command's keys with cmd, ts and sig. ts numbers
    /// the commands of this run, so the socket can match a reply (which repeats cmd and ts) to its
    /// command; sig is the MD5 of cmd and ts. Over the socket a reply raises ResponceRecieved, and
    /// no reply within TimerDelay seconds raises ResponceNotRecieved.
    /// </summary>
    public class RemoteCommand
    {
        private static int lastTs_;

        public string cmd;
        public int ts;
        public string sig;

        public event Action<AmfObject, int> ResponceRecieved;
        public event Action<RemoteCommand> ResponceNotRecieved;

        public RemoteCommand()
        {
            ts = Interlocked.Increment(ref lastTs_);
        }

        protected virtual float TimerDelay
        {
            get
            {
                return 5f;
            }
        }

        internal float ResponceTimeout
        {
            get
            {
                return TimerDelay;
            }
        }

        public virtual AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            obj.Properties["cmd"] = cmd;
            obj.Properties["ts"] = ts;
            obj.Properties["sig"] = sig;
            return obj;
        }

        /// <summary>
        /// The object a subclass fills; sig is computed here, after the subclass has set cmd.
        /// </summary>
        protected AmfObject GetAmfObject()
        {
            sig = Hashing.CreateMD5(cmd + ts);
            return new AmfObject();
        }

        protected AmfArray GetAmfArray(RemoteCommand[] commands)
        {
            AmfArray array = new AmfArray();
            for (int i = 0; i < commands.Length; i++)
            {
                array.DenseElements.Add(commands[i].Serialize(true));
            }
            return array;
        }

        protected AmfArray GetAmfArray(RemoteAction[] actions)
        {
            AmfArray array = new AmfArray();
            for (int i = 0; i < actions.Length; i++)
            {
                array.DenseElements.Add(actions[i].Serialize(true));
            }
            return array;
        }

        protected AmfArray GetAmfArray(string[] values)
        {
            AmfArray array = new AmfArray();
            for (int i = 0; i < values.Length; i++)
            {
                array.DenseElements.Add(values[i]);
            }
            return array;
        }

        internal bool AwaitsResponce
        {
            get
            {
                return ResponceRecieved != null || ResponceNotRecieved != null;
            }
        }

        internal void ReportResponce(AmfObject obj, int status)
        {
            if (ResponceRecieved != null)
            {
                ResponceRecieved(obj, status);
            }
        }

        internal void ReportNoResponce()
        {
            if (ResponceNotRecieved != null)
            {
                ResponceNotRecieved(this);
            }
        }
    }
}
