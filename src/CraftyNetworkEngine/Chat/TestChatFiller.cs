/*
 * Fills a chat room with random test messages built from fixed name and word lists, wrapping some
 * words in random colour tags, then sorts the room's messages.
 */
using System;
using Random = UnityEngine.Random;

namespace CraftyNetworkEngine.Chat
{
    public class TestChatFiller
    {
        public static readonly string[] testNames = new string[] {"Razer", "Talos", "Kantor", "Mundoleben", "Sinigrapper" };

        public static readonly string[] testWords = new string[] {
            "i", "am", "are", "the", "is", "temp", "test", "sword", "block", "rock", "grass", "water", "air", "go", "walk", "hide", "drop", "hit", "pretty", "stupid", "normal", "something", "WORD"
        };

        public static string RandomHEXColor()
        {
            // Each channel is 0–255 printed as two uppercase hex digits, e.g. 255, 0, 16 gives
            // [FF0010].
            return string.Format("[{0:X2}{1:X2}{2:X2}]", Random.Range(0, 256), Random.Range(0, 256), Random.Range(0, 256));
        }

        public static void GenerateTestChat(ChatRoom chan, int messageCount)
        {
            for (int c = 0; c < messageCount; c++)
            {
                // The name index also becomes persId, so each test name always gets the same id.
                int n = Random.Range(0, TestChatFiller.testNames.Length);
                RemoteData.Chat.ChatMessageMessage newMessage = new RemoteData.Chat.ChatMessageMessage();
                newMessage.persId = n.ToString();
                newMessage.name = TestChatFiller.testNames[n];
                newMessage.text = string.Empty;
                // The integer Random.Range excludes its upper bound, so textlen is 1–37; the loop
                // adds textlen−1 words and one more follows it, giving 1–37 words.
                int textlen = Random.Range(1, 38);
                for (int t = 0; t < textlen - 1; t++)
                {
                    // About one word in five is wrapped in a colour tag closed by [-].
                    if (Random.value > 0.8f) newMessage.text += RandomHEXColor() + TestChatFiller.testWords[Random.Range(0, TestChatFiller.testWords.Length)] + "[-]";
                    else newMessage.text += TestChatFiller.testWords[Random.Range(0, TestChatFiller.testWords.Length)];
                    newMessage.text += " ";
                }
                newMessage.text += TestChatFiller.testWords[Random.Range(0, TestChatFiller.testWords.Length)] + " ";
                // Timestamps rise by 100000 per message in generation order.
                newMessage.timestamp = c * 100000;
                chan.AddMessage(newMessage);
            }
            chan.SortMessagesList();
        }
    }
}
