/*
 * Resolves shop buttons for the upgrade steps. The two upgrade buttons are found through scene
 * markers, and the exit button comes from the HUD's back button. Init is overridden because the
 * shop HUD is fetched under the IShopHud interface and then cast to ShopHudProject.
 */
using EvriNex;
using EvriNex.Gui;
using Game.Gui;

namespace Game.Tutorial
{
	public sealed class TutorialShopUIElementsExtractor  : TutorialUIElementsExtractor<ShopHudProject>
	{
		public const int ToUpgradeButton = 0;
		public const int UpgradeButton = 1;
		public const int ExitButton = 2;
        
		public TutorialShopUIElementsExtractor()
		{
		}
        
		/// <summary>
		/// On failure it logs an error and returns false, so GetElement returns null.
		/// </summary>
		protected override bool Init()
		{
			bool ok = GuiModuleHolder.TryGet(out IShopHud _hudBase);
			if (!ok)
			{
				Log.Error("[TutorialShopUIElementsExtractor] Error get GuiModuleHolder<{0}> from module holder", typeof(ShopHudProject));
			}
			
			_hud = (ShopHudProject)_hudBase;
			return ok;
		}

		public UIWidget GetElement(int id)
		{
			if (Init() == false) return null;
			switch (id)
			{
				case ToUpgradeButton:
				{
					var element = FindWidget(TytorialElementIDS.ShopToUpgradeButton);
					return element;
				}
				case UpgradeButton:
				{
					var element = FindWidget(TytorialElementIDS.ShopUpgradeButton);
					return element;
				}
				case ExitButton:
				{
					var element = _hud.BackButtonWidget.GetComponent<UIWidget>();
					return element == null ? null : element;
				}
			}
			return null;
		}
	}
}
