/*
 * Registers the inventory HUD and the shop HUD with the GUI module holder once, on the first
 * InitWindows call, and keeps references to both; any later call returns at once because the
 * inventory HUD is already set.
 */
using Game.Gui;
using EvriNex;
using EvriNex.Gui;

namespace Game.Gui
{
    public class InventoryWindowsHolder : PermanentSingleton
    {
        private InventoryHudProject _inventoryHud;
        private ShopHudProject _shopHud;

        public InventoryWindowsHolder()
        {
        }

        public override void Dispose()
        {
        }

        public void InitWindows()
        {
            if (_inventoryHud != null)
            {
                return;
            }
            _inventoryHud = GuiModuleHolder.Add<InventoryHudProject>();
            _shopHud = GuiModuleHolder.AddAlias<ShopHudProject, IShopHud>();
        }

        public override void Init()
        {
        }
    }
}
