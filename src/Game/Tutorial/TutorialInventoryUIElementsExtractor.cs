/*
 * Resolves inventory HUD widgets by numeric id so steps can point the tutorial widget at them.
 * Each call fetches the HUD again through Init and returns null if the HUD or the requested slot
 * is missing.
 */
using Game.Gui;

namespace Game.Tutorial
{
	public sealed class TutorialInventoryUIElementsExtractor : TutorialUIElementsExtractor<InventoryHudProject>
	{
		/// <summary>
		/// Ids used by the steps and by TutorialStep.ArtikulSlotsInformation. Any id outside 0 to 4
		/// makes GetElement return null.
		/// </summary>
		public const int KitSlot2 = 0;
		public const int AutomaticSlot = 1;
		public const int ExitButton = 2;
		public const int ShotGunSlot = 3;
		public const int RocketLauncherSlot = 4;

		public TutorialInventoryUIElementsExtractor()
		{
		}

		public UIWidget GetElement(int id)
		{
			if (Init() == false) return null;
			switch (id)
			{
				// The kit slot with index 2 on the HUD.
				case KitSlot2: //kit slot 2
				{
					var element = _hud.GetKitSlot(2);
					return element == null ? null : element.GetComponent<UIWidget>();
				}
				case AutomaticSlot:
				{
					var element = _hud.GetInventorySlot(ArtikulSlotType.AUTOMATIC);
					return element == null ? null : element.GetComponent<UIWidget>();
				}
				case ExitButton:
				{
					var element = _hud.BackButtonWidget.GetComponent<UIWidget>();
					return element == null ? null : element;
				}
				case ShotGunSlot:
				{
					var element = _hud.GetInventorySlot(ArtikulSlotType.SHOTGUN);
					return element == null ? null : element.GetComponent<UIWidget>();
				}
				case RocketLauncherSlot:
				{
					var element = _hud.GetInventorySlot(ArtikulSlotType.ROCKET_LAUNCHER);
					return element == null ? null : element.GetComponent<UIWidget>();
				}
			}
			return null;
		}
	}
}
