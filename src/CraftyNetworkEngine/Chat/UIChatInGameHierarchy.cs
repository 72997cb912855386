/*
 * Holds the scene references of the in-game chat: its panel, root widget, full-chat button, label,
 * message list and background.
 */
using UnityEngine;

namespace CraftyNetworkEngine.Chat
{
	public class UIChatInGameHierarchy : MonoBehaviour
	{
		public UIPanel panel;
		public UIWidget root;
		public UIButton ShowFullChatButton;
		public UILabel ShowChatLabel;
		public UITextList IngameChatWindow;
		public UISprite MessagesBackground;
	}
}
