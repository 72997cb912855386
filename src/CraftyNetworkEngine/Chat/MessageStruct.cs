/*
 * Pairs a chat message text with its DateTime; the constructor just assigns both public fields.
 */
using System;
namespace CraftyNetworkEngine.Chat
{
    public class MessageStruct
    {
        public DateTime timestamp;
        public string message;

        public MessageStruct(string chatMessage, DateTime messageTimestamp)
        {
            this.message = chatMessage;
            this.timestamp = messageTimestamp;
        }
    }
}
