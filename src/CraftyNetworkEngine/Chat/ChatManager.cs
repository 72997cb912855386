using System;

namespace CraftyNetworkEngine.Chat
{
    /// <summary>
    /// Opens the chat: OpenChat asks the chat window (a ChatOpened listener) to show.
    /// </summary>
    public class ChatManager : Singleton
    {
        public event Action ChatOpened;

        public void OpenChat()
        {
            if (ChatOpened != null)
            {
                ChatOpened();
            }
        }
    }
}
