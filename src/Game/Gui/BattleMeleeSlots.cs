/*
 * Fills and animates a row made of the melee slot and consumable slots. UpdateSlots matches each
 * slot to the slot data by its type, sets the icon, the count and whether the slot can be clicked,
 * and marks the slot that equals the current selection. If a slot matches and building is allowed
 * on the island, the row deploys. A deployed row spreads across the container, and a collapsed row
 * gathers at x 0 and hides every slot but the melee one. Selecting a slot raises OnSlotSelect and
 * blocks all slots until a hand-item switch re-enables them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Windows;
using CraftyVoxelEngine;
using DG.Tweening;
using UnityEngine;

namespace Game.Gui
{
  public sealed class BattleMeleeSlots : MonoBehaviour
  {
    public BattleMeleeWeaponSlot meleeWeaponSlot;
    /// <summary>
    /// Holds the melee slot and the consumable slots; each slotType is the key looked up in the
    /// slots dictionary. StartAnimation reads entry 0, so the list needs at least one slot.
    /// </summary>
    public List<BattleWeaponSlot> meleeSlotList;
    private UIWidget _container;
    private BattleMeleeSlots.State _currentState;
    private GameEngineHudBroadcaster _hudBroadcaster;
    private SlotManager _slotManager;
    private VoxelAccess _voxelAccess;

    /// <summary>
    /// Starts with an empty handler, so raising it needs no null check.
    /// </summary>
    public event Action<ArtikulsEntries, SlotData> OnSlotSelect = (artikulData, slotData) => { };

    private void Awake()
    {
      this._container = this.GetComponent<UIWidget>();
    }

    private void OnEnable()
    {
      this.Subscribe();
    }

    private void OnDisable()
    {
      this.Unsibscribe();
    }

    /// <summary>
    /// Also stores slotManager for OnMyPlayerHandItemSwitched, so this must run before that call.
    /// </summary>
    public void UpdateSlots(
      NguiManager nguiManager,
      CatalogLoader<BattleHudCatalogItem> catalogLoader,
      Dictionary<int, SlotData> slots,
      SlotManager slotManager)
    {
      this._slotManager = slotManager;
      SlotData selectedSlotData = this._slotManager.SelectedSlot;
      bool anySlotSelected = false;
      for (int index = 0; index < this.meleeSlotList.Count; ++index)
      {
        BattleWeaponSlot meleeSlot = this.meleeSlotList[index];
        SlotData slotData;
        // A missing key leaves slotData null, which InitSlotUI treats as an empty slot.
        slots.TryGetValue((int) meleeSlot.slotType, out slotData);
        if (this.InitSlotUI(nguiManager, catalogLoader, meleeSlot, slotData, selectedSlotData) && !anySlotSelected)
          anySlotSelected = true;
      }
      // The row deploys only when a slot matches the selection and building is allowed on this
      // island.
      if (!anySlotSelected || !this._voxelAccess.AllowBuildThisIsland())
        return;
      this.StartAnimation(BattleMeleeSlots.State.Deploying);
    }

    /// <summary>
    /// The melee slot shows no count, so only the others are refreshed; a slot without data shows 0
    /// and cannot be clicked.
    /// </summary>
    public void UpdateAmmoCount()
    {
      for (int index = 0; index < this.meleeSlotList.Count; ++index)
      {
        BattleWeaponSlot meleeSlot = this.meleeSlotList[index];
        if (meleeSlot.slotType != ArtikulSlotType.MELEE)
        {
          SlotData slotData = meleeSlot.slotData;
          meleeSlot.value.text = string.Empty + (slotData != null ? slotData.count : (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt) 0);
          meleeSlot.SetClickable(slotData != null && slotData.count > (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt) 0);
        }
      }
    }

    public void StartAnimation(BattleMeleeSlots.State state)
    {
      this._currentState = state;
      bool isCollapse = this._currentState == BattleMeleeSlots.State.Collapsing;
      List<BattleWeaponSlot> meleeSlotList = this.meleeSlotList;
      float halfWidth = (float) meleeSlotList[0].width * 0.5f;
      int count = meleeSlotList.Count;
      float anchorX;
      List<float> animationAnchorsForSlots;
      // Collapsing, or a single slot, yields one anchor at x 0; any index past the list's end uses
      // entry 0, so a collapse stacks every slot at the centre.
      if (!isCollapse && count != 1)
      {
        animationAnchorsForSlots = this.GetAnimationAnchorsForSlots(count, halfWidth);
      }
      else
      {
        List<float> floatList = new List<float>();
        anchorX = 0f;
        floatList.Add(anchorX);
        animationAnchorsForSlots = floatList;
      }
      List<float> anchorsForSlots = animationAnchorsForSlots;
      
      for (int index = 0; index < count; ++index)
      {
        BattleWeaponSlot meleeSlot = meleeSlotList[index];
        // Kills any running tween on the transform first, so a new call replaces the previous move
        // instead of competing with it.
        meleeSlot.cacheTransform.DOKill();
        anchorX = index < anchorsForSlots.Count ? anchorsForSlots[index] : anchorsForSlots[0];
        if (isCollapse)
        {
          // The melee slot stays visible; the others hide only once they reach the centre. The
          // lambdas capture the loop-local meleeSlot, so each callback acts on its own slot.
          meleeSlot.cacheTransform.DOLocalMoveX(anchorX, 0.25f).OnComplete(() =>
          {
            if (meleeSlot.slotType == ArtikulSlotType.MELEE)
              return;
            meleeSlot.gameObject.SetActive(false);
          });
        }
        else
        {
          // Non-melee slots are shown as their move starts, so they visibly slide out.
          meleeSlot.cacheTransform.DOLocalMoveX(anchorX, 0.25f).OnStart(() =>
          {
            if (meleeSlot.slotType == ArtikulSlotType.MELEE)
              return;
            meleeSlot.gameObject.SetActive(true);
          });
        }
      }
    }

    /// <summary>
    /// Singletons are fetched on each enable; only the MELEE slot forwards repeat clicks.
    /// </summary>
    private void Subscribe()
    {
      SingletonManager.TryGet<VoxelAccess>(out this._voxelAccess);
      SingletonManager.Get<GameEngineHudBroadcaster>(out this._hudBroadcaster);
      for (int index = 0; index < this.meleeSlotList.Count; ++index)
      {
        BattleWeaponSlot meleeSlot = this.meleeSlotList[index];
        meleeSlot.OnSlotSelect += this.OnSlotSelected;
        if (meleeSlot.slotType == ArtikulSlotType.MELEE)
          meleeSlot.OnMeleeSlotClickAgain += this.OnMeleeSlotClick;
      }
    }

    /// <summary>
    /// Mirrors Subscribe over the same list, so the list should not change while the component is
    /// enabled.
    /// </summary>
    private void Unsibscribe()
    {
      for (int index = 0; index < this.meleeSlotList.Count; ++index)
      {
        BattleWeaponSlot meleeSlot = this.meleeSlotList[index];
        meleeSlot.OnSlotSelect -= this.OnSlotSelected;
        if (meleeSlot.slotType == ArtikulSlotType.MELEE)
          meleeSlot.OnMeleeSlotClickAgain -= this.OnMeleeSlotClick;
      }
    }

    /// <summary>
    /// Highlights the melee weapon slot, forwards the slot's artikul and data, and blocks every
    /// slot until OnMyPlayerHandItemSwitched makes them clickable again.
    /// </summary>
    private void OnSlotSelected(WeaponSlot slot)
    {
      if (slot is BattleWeaponSlot)
        slot = (WeaponSlot) (slot as BattleWeaponSlot);
      this.meleeWeaponSlot.SetGradient(true);
      this.OnSlotSelect(slot.artikulData, slot.slotData);
      for (int index = 0; index < this.meleeSlotList.Count; ++index)
      {
        BattleWeaponSlot meleeSlot = this.meleeSlotList[index];
        meleeSlot.SetClickable(false);
      }
    }

    private void OnMeleeSlotClick()
    {
      this._hudBroadcaster.HandleMeleeSlotClickAgain();
    }

    /// <summary>
    /// Slots with a count above 0 become clickable again; only the slot whose type and index equal
    /// the current selection is switched on, and listeners are not notified.
    /// </summary>
    public void OnMyPlayerHandItemSwitched(int artikulId)
    {
      SlotData selectedSlot = this._slotManager.SelectedSlot;
      for (int index = 0; index < this.meleeSlotList.Count; ++index)
      {
        BattleWeaponSlot meleeSlot = this.meleeSlotList[index];
        SlotData slotData = meleeSlot.slotData;
        meleeSlot.SetClickable(slotData != null && slotData.count > (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt) 0);
        bool isSet = selectedSlot != null && slotData != null && (selectedSlot.slotType == slotData.slotType && selectedSlot.index == slotData.index);
        meleeSlot.ResetToggle(isSet, false);
      }
    }

    private bool InitSlotUI(
      NguiManager nguiManager,
      CatalogLoader<BattleHudCatalogItem> catalogLoader,
      BattleWeaponSlot meleeSlot,
      SlotData slotData,
      SlotData selectedSlotData)
    {
      ArtikulsEntries artikulData = (ArtikulsEntries) null;
      if (slotData != null)
        GameEngineContentMap.Artikuls.TryGetValue((int) slotData.artikul, out artikulData);
      if (artikulData == null)
      {
        int slotType = (int) meleeSlot.slotType;
        // With no data or an unknown artikul, the first catalogue entry of this slot type is used,
        // so an empty slot still gets an icon.
        artikulData = GameEngineContentMap.Artikuls.Values.FirstOrDefault<ArtikulsEntries>(data => data.artikul_slot_type == slotType);
      }
      meleeSlot.artikulData = artikulData;
      meleeSlot.slotData = slotData;
      if (meleeSlot.slotType == ArtikulSlotType.MELEE)
      {
        meleeSlot.value.gameObject.SetActive(false);
      }
      else
      {
        meleeSlot.icon.gameObject.SetActive(false);
        catalogLoader.Add(meleeSlot.widget, meleeSlot.image, catalogLoader.Check(artikulData.large_icon, new Func<string>(artikulData.GetFullLargeIconPath)));
        meleeSlot.value.text = slotData != null ? slotData.count.ToString() : "0";
        // Passes true for an empty slot, meaning no data or a count of 0.
        meleeSlot.SetToogleGroup(slotData == null || slotData.count == 0);
        meleeSlot.SetClickable(slotData != null && slotData.count > (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt) 0);
      }
      // Non-melee slots appear only where building is allowed on the island.
      meleeSlot.gameObject.SetActive(meleeSlot.slotType == ArtikulSlotType.MELEE || this._voxelAccess.AllowBuildThisIsland());
      // A slot matches the selection by slot type and index; UpdateSlots uses the result to decide
      // on deploying.
      bool isSet = selectedSlotData != null && slotData != null && (selectedSlotData.slotType == slotData.slotType && selectedSlotData.index == slotData.index);
      meleeSlot.ResetToggle(isSet);
      return isSet;
    }

    /// <summary>
    /// Splits the container into equal columns using integer division and centres each slot in its
    /// column: a width of 300, 3 slots and halfWidth 40 give a column width of 100, a left edge of
    /// -150 and anchors -110, -10 and 90.
    /// </summary>
    private List<float> GetAnimationAnchorsForSlots(int countPoint, float halfWidth)
    {
      int width = this._container.width / countPoint;
      List<float> anchorsForSlots = new List<float>();
      float left = (float) -this._container.width * 0.5f;
      for (int index = 0; index < countPoint; ++index)
        anchorsForSlots.Add(left + (float) (index * width) + halfWidth);
      return anchorsForSlots;
    }

    public enum State
    {
      Collapsing,
      Deploying,
    }
  }
}
