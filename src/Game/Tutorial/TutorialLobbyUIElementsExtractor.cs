/*
 * Finds lobby buttons through their TutorialElementId markers in the scene, fetching the lobby HUD
 * again on each call. An unknown id or a missing HUD gives null.
 */
using Game.Gui;
using UnityEngine;

namespace Game.Tutorial
{
	public sealed class TutorialLobbyUIElementsExtractor : TutorialUIElementsExtractor<LobbyHud>
	{
		public const int InventoryButton = 0;
		public const int FightButton = 1;

		public TutorialLobbyUIElementsExtractor()
		{
		}
    
		public UIWidget GetElement(int id)
		{
			if (Init() == false) return null;
			switch (id)
			{
				case InventoryButton:
				{
					var element = FindWidget(TytorialElementIDS.LobbyInventoryButton);
					return element;
				}
				case FightButton:
				{
					var element = FindWidget(TytorialElementIDS.LobbyPVPButton);
					return element;
				}
			}
			return null;
		}
	}
}
