/*
 * Fills the kill-cam weapon slot list from slot data keyed by slot type, hides empty and exploder
 * slots, stacks the remaining ones onto anchors, and sizes a background behind them. While the
 * component is enabled, clicking a slot selects it in the slot manager. After a refresh, if the
 * selected artikul is a melee, pistol or block type, selection moves to the slot whose artikul has
 * the highest rating, or to the first slot when no slot has a known artikul.
 */
using System;
using System.Collections.Generic;
using EvriNex;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Windows;
using UnityEngine;
using Game.Gui;

public class KillCamWeaponSlots : MonoBehaviour
{
  public List<Transform> anchors;
  public List<WeaponSlot> weaponSlotList;
  public UISprite slotsBackground;

  private Vector3 startBackgroundPos;
  private SlotManager _slotManager;
  /// <summary>
  /// The fallback highlight needs the list to hold an automatic slot, because Find returns null
  /// otherwise.
  /// </summary>
  private WeaponSlot automaticSlot { get { return weaponSlotList.Find(data => data.slotType == ArtikulSlotType.AUTOMATIC);} }

  private void Start()
  {
    startBackgroundPos = slotsBackground.transform.localPosition;
  }

  private void OnEnable()
  {
    Subscribe();
  }

  private void OnDisable()
  {
    Unsubscribe();
  }

  private void Subscribe()
  {
    // The slot manager is fetched here, so UpdateSlots relies on the component having been enabled
    // first.
    SingletonManager.Get(out _slotManager);

    for (int i = 0; i < weaponSlotList.Count; i++)
    {
      var slot = weaponSlotList[i];
      slot.OnSlotSelect += OnSlotSelected;
    }
  }

  private void Unsubscribe()
  {
    for (int i = 0; i < weaponSlotList.Count; i++)
    {
      var slot = weaponSlotList[i];
      slot.OnSlotSelect -= OnSlotSelected;
    }
  }

  private void SetWeaponSlotsBackgroundHeight()
  {
    // With one visible slot or none, the background keeps its height and position.
    if (ActiveSlotsCount <= 1)
    {
      return;
    }

    int slotHeight = weaponSlotList[0].GetComponent<UIWidget>().height;
    int fullHeight = slotHeight * ActiveSlotsCount;

    slotsBackground.height = fullHeight;

    SetWeaponSlotsBackgroundPosition(slotHeight);
  }

  private void SetWeaponSlotsBackgroundPosition(int height)
  {
    // Example: slots 60 high with 3 visible give a shift of 30 × 2 = 60, so the background sits at
    // y = 60 − 254. Note that height/2 uses integer division.
    var posShift = (height/2) * (ActiveSlotsCount - 1);
    slotsBackground.transform.localPosition = new Vector3(0, posShift - 254, startBackgroundPos.z);
  }

  public int ActiveSlotsCount
  {
    get
    {
      int activeSlotsCount = 0;
      foreach (var weaponSlot in weaponSlotList)
      {
        if (weaponSlot.gameObject.activeSelf)
        {
          activeSlotsCount++;
        }
      }

      return activeSlotsCount;
    }
  }

  public void UpdateSlots(NguiManager nguiManager, CatalogLoader<BattleHudCatalogItem> catalogLoader, Dictionary<int, SlotData> slots, SlotData selectedSlot)
  {
    for (int i = 0; i < weaponSlotList.Count; i++)
    {
      var weaponSlot = weaponSlotList[i];
      SlotData slotData;
      // A slot type missing from the map leaves slotData null, which InitSlotUI treats as having
      // no artikul.
      slots.TryGetValue((int) weaponSlot.slotType, out slotData);

      InitSlotUI(nguiManager, catalogLoader, weaponSlot, slotData, selectedSlot);
    }

    // Runs after every slot's active state is set, because both the background height and the
    // active count read activeSelf.
    SetWeaponSlotsBackgroundHeight();
    SetSlotsPosition();


    // Only these types trigger reselection; any other type, including NONE, keeps the current
    // selection.
    switch (GetCurrentSlotType)
    {
      case ArtikulSlotType.MELEE:
      case ArtikulSlotType.PISTOL:
      case ArtikulSlotType.BLOCK_1:
      case ArtikulSlotType.BLOCK_2:
      case ArtikulSlotType.BLOCK_3:
        var destinedSlot = WeaponSlotWithHighestRating;

        if (destinedSlot != null)
        {
          _slotManager.SelectSlot(destinedSlot.slotData, true);
          destinedSlot.hoverBackground.gameObject.SetActive(true);
        }
        else
        {
          _slotManager.SelectFirstSlot(true);
          automaticSlot.hoverBackground.gameObject.SetActive(true);
        }
        break;
    }
  }

  private WeaponSlot WeaponSlotWithHighestRating
  {
    get
    {
      WeaponSlot retWeaponSlot = null;
      // Starting at the smallest int lets any rating win, and ties keep the earlier slot in the
      // list.
      int rating = Int32.MinValue;

      foreach (var weaponSlot in weaponSlotList)
      {
        if (weaponSlot.slotData == null)
        {
          continue;
        }

        ArtikulsEntries artikul;
        if (GameEngineContentMap.Artikuls.TryGetValue((int)weaponSlot.slotData.artikul, out artikul) && artikul.rating > rating)
        {
         rating = artikul.rating;
         retWeaponSlot = weaponSlot;
        }
      }

      return retWeaponSlot;
    }
  }

  private ArtikulSlotType GetCurrentSlotType
  {
    get
    {
      var currentSlotData = _slotManager.SelectedSlot;
      ArtikulsEntries currentSlotArtikul = null;

      if (currentSlotData != null)
      {
        GameEngineContentMap.Artikuls.TryGetValue((int) currentSlotData.artikul, out currentSlotArtikul);
      }

      // Reads as NONE if nothing is selected or the artikul is not in the content map.
      return currentSlotArtikul != null ? (ArtikulSlotType) currentSlotArtikul.artikul_slot_type : ArtikulSlotType.NONE;
    }
  }

  private void InitSlotUI(NguiManager nguiManager, CatalogLoader<BattleHudCatalogItem> catalogLoader, WeaponSlot weaponSlot, SlotData slotData, SlotData selectedSlotData)
  {
    if (weaponSlot == null)
    {
      return;
    }

    ArtikulsEntries artikulData = null;
    if (slotData != null)
    {
      GameEngineContentMap.Artikuls.TryGetValue((int) slotData.artikul, out artikulData);
    }

    weaponSlot.artikulData = artikulData;
    weaponSlot.slotData = slotData;
    var slotActive = true;

    // An empty slot is hidden. An exploder slot is also cleared and hidden, so the rating search
    // skips it. Other slots queue their icon and show loaded shots over total shots, such as
    // 12/30.
    if (weaponSlot.IsEmpty)
    {
      slotActive = false;
    }
    else
    {
      switch (weaponSlot.slotType)
      {
        case ArtikulSlotType.EXPLODER:
          weaponSlot.artikulData = null;
          weaponSlot.slotData = null;
          slotActive = false;
          break;
        default:
          catalogLoader.Add(weaponSlot.widget, weaponSlot.image, catalogLoader.Check(artikulData.icon, artikulData.GetFullIconPath));
          weaponSlot.value.text = artikulData.reload_shots + "/" + artikulData.reload_all_shots;
          break;
      }
    }

    weaponSlot.gameObject.SetActive(slotActive);

    // A slot counts as selected only when both slot type and index match the selected slot data.
    var slotSelected = selectedSlotData != null && slotData != null && selectedSlotData.slotType == slotData.slotType && selectedSlotData.index == slotData.index;
    weaponSlot.ResetToggle(slotSelected, true);
  }

  private void SetSlotsPosition()
  {
    var index = 0;

    // Walks the list backwards, so the last non-empty slot takes anchors[0]. There must be at
    // least as many anchors as non-empty slots.
    for (var i = weaponSlotList.Count - 1; i >= 0; i--)
    {
      var slot = weaponSlotList[i];

      if (slot.IsEmpty)
      {
        continue;
      }

      slot.cacheTransform.localPosition = anchors[index].localPosition;
      index++;
    }
  }

  private void OnSlotSelected(WeaponSlot slot)
  {
    _slotManager.SelectSlot(slot.slotData, false);
  }
}
