/*
 * Shows one equipment kit in the kit list, either in a buy state with a price or in an available
 * state with weapon icons and a selection highlight. Init relies on Awake having cached the
 * background sprite, and it stores the slot and catalog managers that are later used to load
 * icons. A kit needs purchase when its content entry has a positive price and the slot manager
 * holds no entries for that kit id. Clicking an unselected kit raises OnKitSelect, and clicking
 * the selected one only reapplies the highlight.
 */
using EvriNex;
using UnityEngine;

using System;
using System.Linq;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Windows;

namespace Game.Gui
{
  public sealed class KitSlot : MonoBehaviour
  {
    public GameObject kitAvailable;
    public UILabel descriptionAvailable;
    public UITexture icon0;
    public UITexture icon1;

    public GameObject kitNotAvailable;
    public UILabel descriptionNotAvailable;

    public int kitId;
    public bool needBuy;
    public int moneyAmount;

    private bool selected;
    private UISprite _back;
    private SlotManager _slotManager;
    private CatalogLoader<CommonCatalogLoaderItem> _catalogLoader;

    public event Action<KitSlot> OnKitSelect = new Action<KitSlot>(value => { });

    public bool Selected
    {
      get
      {
        return selected;
      }
    }

    private void Awake()
    {
      _back = kitAvailable.GetComponent<UISprite>();
    }
    
    public void Init(int kitId_, string description, bool isSet, SlotManager slotManager, CatalogLoader<CommonCatalogLoaderItem> catalogLoader)
    {
      needBuy = false;
      // selected is set only here, so OnSlotClick never changes it.
      selected = isSet;
      _slotManager = slotManager;
      _catalogLoader = catalogLoader;

      kitId = kitId_;

      // First throws if no kit entry has this id, so kitId must exist in the content map.
      var kitData = global::Content.ContentMap.SlotsKits.First(pair => pair.Key == kitId).Value;
      var slotsKits = _slotManager.SlotsKits.Where(data => data.kitId == kitId).ToList();
      // Example: a kit priced 500 with no owned slot entries shows the buy state and stores 500 in
      // moneyAmount. A kit whose price is zero or less is always shown as available, even when the
      // manager has no entries for it.
      if (kitData.money > 0 && slotsKits.Count == 0)
      {
        kitNotAvailable.SetActive(true);
        kitAvailable.SetActive(false);

        descriptionNotAvailable.text = description;
        moneyAmount = kitData.money;
        needBuy = true;
      }
      else
      {
        kitAvailable.SetActive(true);
        kitNotAvailable.SetActive(false);

        descriptionAvailable.text = description;
        SetIcons();
        SetToggleState(isSet);
      }
    }

    public void OnSlotClick()
    {
      if (!selected)
      {
        OnKitSelect(this);
      }
      else
      {
        SetToggleState(true);
      }
    }

    private void SetToggleState(bool isSet)
    {
      if (isSet)
      {
        _back.spriteName = "border1_sliced_active";
      }
      else
      {
        _back.spriteName = "border1_sliced_norm";
      }
    }

    /// <summary>
    /// Looks through the slot manager's entries for this kit and picks the artikuls whose slot type
    /// is automatic or sniper; when several match, the last one wins. Entries missing from the
    /// artikul map are skipped, and a type with no match leaves its icon unloaded.
    /// </summary>
    private void SetIcons()
    {
      if (_slotManager == null || _catalogLoader == null)
      {
        return;
      }

      var slotKits = _slotManager.SlotsKits;

      if (slotKits.Count == 0)
      {
        return;
      }

      var kits = slotKits.Where(data => data.kitId == kitId).ToList();
      ArtikulsEntries autoArtikul = null;
      ArtikulsEntries snipArtikul = null;

      for (var i = 0; i < kits.Count; i++)
      {
        var data = kits[i];
        ArtikulsEntries artikul;
        if (!GameEngineContentMap.Artikuls.TryGetValue(data.artikulId, out artikul))
        {
          continue;
        }

        switch ((ArtikulSlotType) artikul.artikul_slot_type)
        {
          case ArtikulSlotType.AUTOMATIC:
            autoArtikul = artikul;
            break;

          case ArtikulSlotType.SNIPER:
            snipArtikul = artikul;
            break;
        }
      }

      LoadIcon(autoArtikul, icon0);
      LoadIcon(snipArtikul, icon1);
    }

    private void LoadIcon(ArtikulsEntries artikulData, UITexture icon)
    {
      if (artikulData == null || icon == null)
      {
        return;
      }

      _catalogLoader.Add(GetComponent<UIWidget>(), icon, _catalogLoader.Check(artikulData.icon, artikulData.GetFullIconPath), null, null, true);
    }
  }
}
