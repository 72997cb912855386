/*
 * Event payload with a message fixed at construction; type, errorCode and position are public
 * fields that keep their defaults unless assigned.
 */
using System;

namespace SolleTo.Infrastructure
{
    public class MessageEventArguments : EventArgs
    {
        public MessageType type;
        public int errorCode;
        public float position;

        public MessageEventArguments(string message)
        {
            this.Message = message;
        }
        public string Message { get; private set; }
    }
}
