/*
 * Holds one chat channel's data with its own message list, which is filled from the channel data
 * on creation, grown by AddMessage and ordered by timestamp on request.
 */
using RemoteData.Chat;
using System.Collections.Generic;
using System;

namespace CraftyNetworkEngine.Chat
{
    public class ChatRoom
    {
        public ChannelMessage data;
        public List<ChatMessageMessage> Messages;

        public ChatRoom(ChannelMessage roomData)// пересланы данные => создаём и заполняем 
        {
            data = roomData;
            Messages = new List<ChatMessageMessage>();

            // Channel data without messages still gives an empty, non-null list.
            if (data.messages == null) return;

            foreach (ChatMessageMessage message in data.messages)
            {
                Messages.Add(message);
            }
        }

        public void AddMessage(ChatMessageMessage message)
        {
            Messages.Add(message);
        }

        public void SortMessagesList()
        {
            Messages.Sort((ChatMessageMessage first, ChatMessageMessage second) => {
                // ts values less than 0.01 apart compare equal; otherwise the order is ascending,
                // e.g. ts 5.0 sorts before 7.5.
                double diff = first.ts - second.ts;
                if (Math.Abs(diff) < 0.01) return 0;
                return Math.Sign(diff);
            });
        }

        public override string ToString()
        {
            // The current call stack is appended to the channel id, name and type.
            System.Diagnostics.StackTrace t = new System.Diagnostics.StackTrace();
            return string.Format("Chat: Channel {0} {1} {2}\n{3}", data.id, data.name, data.type, t);
        }

        public void Dispose()
        {
            data = null;
            Messages.Clear();
            // After Dispose both data and Messages are null, so the room must not be used again.
            Messages = null;
        }

    }
}
