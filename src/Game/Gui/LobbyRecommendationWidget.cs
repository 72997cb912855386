/*
 * Builds the lobby recommendation panel from a prefab and fills it from the inventory HUD's
 * current recommendation. Update hides the panel, then shows it and reloads the large icon only
 * when an inventory HUD module exists and its recommendation has artikul data. The shop button
 * uses the last artikul shown to preselect its slot type and id in the shop before switching to
 * the shop HUD state.
 */
using EvriNex;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Windows;
using UnityEngine;

namespace Game.Gui
{
  public sealed class LobbyRecommendationWidget : GuiModlule
  {
    private LobbyRecommendationHierarchy _root;
    private PrefabsManagerNGUI _prefabsManager;
    private CatalogLoader<CommonCatalogLoaderItem> _catalogLoader;
    private ArtikulsEntries _artikulData;

    public LobbyRecommendationWidget(GameObject container)
    {
      _catalogLoader = new CatalogLoader<CommonCatalogLoaderItem>(MaterialCatalogTexturePriority.CatalogLoader);
      SingletonManager.Get(out _prefabsManager);

      _root = _prefabsManager.InstantiateIn<LobbyRecommendationHierarchy>("UILobbyRecommendation", container.transform);
      ButtonSet.Up(_root.shopButton, OnShopButton, ButtonSetGroup.HudButtons);

      Update();
    }

    public override void Dispose()
    {
      _root.icon.mainTexture = null;
    }

    public void Update()
    {
      _root.gameObject.SetActive(false);

      InventoryHudProject inventoryHud;
      if (!GuiModuleHolder.TryGet(out inventoryHud))
      {
        return;
      }

      var slotData = inventoryHud.currentRecommendation;
      if (slotData == null || slotData.artikulData == null)
      {
        return;
      }

      _root.gameObject.SetActive(true);
      _artikulData = slotData.artikulData;

      // Clearing the loader's items first keeps icons queued by earlier Update calls from loading
      // again.
      _catalogLoader.Items.Clear();
      _catalogLoader.Add(_root.crutilkoWidget, _root.icon, _catalogLoader.Check(_artikulData.large_icon, _artikulData.GetFullLargeIconPath));
      _catalogLoader.Load();
    }

    private void OnShopButton()
    {
      // This stays null until an Update finds a recommendation, so the button does nothing before
      // then.
      if (_artikulData == null)
      {
        return;
      }

      HudStateSwitcher hudStateSwitcher = null;
      if (!SingletonManager.TryGet(out hudStateSwitcher))
      {
        return;
      }

      ShopHudProject.SelectSlot = (ArtikulSlotType)_artikulData.artikul_slot_type;
      ShopHudProject.SelectArtikulId = _artikulData.id;
      ShopHudProject.FromInventory = true;
      hudStateSwitcher.Switch(HudState.SHOP);
    }
  }
}
