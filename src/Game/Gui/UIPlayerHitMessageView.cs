/*
 * Holds inspector references to the icon sprite and message label of a player hit message.
 */
using UnityEngine;
using UI.Hierarchy;
using EvriNex;

namespace Game.Gui
{
	public class UIPlayerHitMessageView : MonoBehaviour
	{
		public UISprite icon;
		public UILabel message;
	}

} // Game.Gui 
