using System.Collections.Generic;
using System.Linq;
using EvriNex.Content;
using RemoteData.Lua;
using RemoteData.Socket;
using UnityEngine;

namespace Game.Gui {
  /// <summary>
  /// The controller is responsible <br/>
  /// to distribute bonus items <br/>
  /// for viewing on the interface.
  /// </summary>
  public sealed class BonusUnpackController : MonoBehaviour {
    /// <summary>
    /// The list of GameObject-templates for <see cref="UIBaseBonusItem"/>.
    /// </summary>
    public List<UIBaseBonusItem> listUIBonusItemTemplate;

    /// <summary>
    /// The list of <see cref="UIBonusItemContainer"/>s.
    /// </summary>
    public List<UIBonusItemContainer> bonusItemContainers;

    /// <summary>
    /// "Unpacked" means a container is set. Only Clear sets it back to null.
    /// </summary>
    private bool                         alreadyUnpacked {
      get { return _currentBonusItemContainer != null; }
    }
    private List<BonusItem>              _currentBonusItems = new List<BonusItem>();
    private List<UIBaseBonusItem>        _currentUIBonusItems = new List<UIBaseBonusItem>();
    private UIBonusItemContainer         _currentBonusItemContainer;
    private bool                         _alreadyProcessing;

    /// <summary>
    /// Distribute bonus items list to UIItems list. <br/>
    /// For each <see cref="BonusItem"/> script picks a UIBaseBonusItem using its type properties.
    /// After this it is lying in the UIBonusItemContainer.
    /// </summary>
    public bool                          Unpack() {
      if (alreadyUnpacked) {
        return false;
      }

      // With no items queued no container is picked, so later Add calls are still accepted.
      if (_currentBonusItems.Count == 0) {
        return false;
      }

      // Init UI-Bonus-Item-Container
      // depending on the count of bonus items.
      GetBonusContainer(_currentBonusItems.Count);


      // This stays false if every item is skipped, and then Unpack returns false.
      var hasItems = false;
      // Create items and set data from bonus scripts.
      for (var i = 0; i < _currentBonusItems.Count; i++) {
        var bonusItem = _currentBonusItems[i];
        var ui = GetUIBonusItemTemplate(bonusItem);
        // An item type without a registered template is skipped.
        if (ui == null) {
          continue;
        }

        var instance = _currentBonusItemContainer.AddBonusItem(ui);
        if (instance == null) {
          continue;
        }

        // An instance whose data fails to apply is destroyed and not tracked.
        var noData = !instance.SetData(bonusItem);
        if (noData) {
          Destroy(instance.gameObject);
          continue;
        }

        _currentUIBonusItems.Add(instance);
        hasItems = true;
      }

      // To fix the lighting, 
      // if the number of elements changes - cretae new collection.
      if (hasItems && _currentUIBonusItems.Count < _currentBonusItemContainer.placeholders.Count) {
        // The surviving instances are added again to the newly picked container.
        GetBonusContainer(_currentUIBonusItems.Count);
        for (var i = 0; i < _currentUIBonusItems.Count; i++) {
          var uiItem = _currentUIBonusItems[i];
          _currentBonusItemContainer.AddBonusItem(uiItem);
        }
      }

      return hasItems;
    }
    /// <summary>
    /// Add bonus to the list.<br/>
    /// Lookup in <see cref="GameEngineContentMap.BonusItems"/>(bonus_id) for <see cref="BonusItem"/>.
    /// </summary>
    /// <param name="bonusId">Bonus id.</param>
    public void                          AddBonus(int bonusId) {
      // This scans every entry and keeps those whose bonus_id matches.
      var bonusItemsEntriesList =
        GameEngineContentMap.BonusItems.Where(pair => pair.Value.bonus_id == bonusId);
      // Get bonus item
      foreach (var pair in bonusItemsEntriesList) {
        // Entries of these three types never become bonus items.
        if (pair.Value.type_id == "HIDE_VOXEL" || 
            pair.Value.type_id == "SKILL" || 
            pair.Value.type_id == "BONUS") {
          continue;
        }
        var bonusItem = new BonusItem(pair.Value);
        AddBonusItem(bonusItem);
      }
    }
    /// <summary>
    /// Add list of bonus items
    /// for unpack it after.
    /// </summary>
    /// <param name="bonusItems">List of Bonus items</param>
    public void                          AddBonusItems(RemoteData.Socket.BonusItemMessage[] bonusItems) {
      // Items cannot be added after unpacking until Clear is called.
      if (alreadyUnpacked || bonusItems == null) {
        Log.Error("[BonusUnpackController::AddBonusItems] Error add bonus items");
        return;
      }
      foreach (var bonusItemMessage in bonusItems) {
        var bonusItem = new BonusItem(bonusItemMessage.typeId,
                                      bonusItemMessage.field,
                                      bonusItemMessage.value,
                                      bonusItemMessage.value2);
        // Items of type None are dropped with an error.
        if (bonusItem.bonusItemType == BonusItemType.None) {
          Log.Error("[BonusUnpackController::AddBonusItems.Socket] bonus item type is none, skipping");
          continue;
        }
        _currentBonusItems.Add(bonusItem);
      }
    }
    /// <summary>
    /// Add list of bonus items
    /// for unpack it after.
    /// </summary>
    /// <param name="bonusItems">List of Bonus items</param>
    public void                          AddBonusItems(RemoteData.Lua.BonusItemMessage[] bonusItems) {
      if (alreadyUnpacked || bonusItems == null) {
        Log.Error("[BonusUnpackController::AddBonusItems] Error add bonus items");
        return;
      }
      foreach (var bonusItemMessage in bonusItems) {
        var bonusItem = new BonusItem(bonusItemMessage.typeId,
                                      bonusItemMessage.field,
                                      bonusItemMessage.value,
                                      bonusItemMessage.value2);
        if (bonusItem.bonusItemType == BonusItemType.None) {
          Log.Error("[BonusUnpackController::AddBonusItems.Lua] bonus item type is none, skipping");
          continue;
        }
        _currentBonusItems.Add(bonusItem);
      }
    }
    /// <summary>
    /// Add list of bonus items <see cref="BonusItem"/>.
    /// for unpack it after.
    /// </summary>
    /// <param name="bonusItems">List of <see cref="BonusItem"/>items</param>
    public void                          AddBonusItems(List<BonusItem> bonusItems) {
      if (alreadyUnpacked || bonusItems == null) {
        Log.Error("[BonusUnpackController::AddBonusItems] Error add bonus items");
        return;
      }
      foreach (var bonusItem in bonusItems) {
        if (bonusItem.bonusItemType == BonusItemType.None) {
          Log.Error("[BonusUnpackController::AddBonusItems] bonus item type is none, skipping");
          continue;
        }
        _currentBonusItems.Add(bonusItem);
      }
    }
    /// <summary>
    /// Add bonus item <see cref="BonusItem"/>.
    /// for unpack it after.
    /// </summary>
    public void                          AddBonusItem(BonusItem item) {
      // After unpacking, or for a null item, nothing is added.
      if (alreadyUnpacked || item == null) {
        Log.Error("[BonusUnpackController::AddBonusItem] Error add bonus item");
        return;
      }
      _currentBonusItems.Add(item);
    }
    /// <summary>
    /// Get all bonus items in list.
    /// </summary>
    public List<BonusItem>               GetBonusItems() {
      // This returns the live list, so callers' changes affect the next Unpack.
      return _currentBonusItems;
    }
    /// <summary>
    /// Get all bonus items in list with same type.
    /// </summary>
    public List<BonusItem>               GetBonusItem(BonusItemType type) {
      return _currentBonusItems.Where(bonusItem => bonusItem.bonusItemType == type).ToList();
    }
    /// <summary>
    /// Get all bonus items in list with same type.
    /// </summary>
    public List<UIBaseBonusItem>         GetUIBonusItem(BonusItemType type) {
      return _currentUIBonusItems.Where(bonusItem => bonusItem.type == type).ToList();
    }
    /// <summary>
    /// Do actions with bonus items <see cref="UIBaseBonusItem"/>. <br/>
    /// For each get and return longiest time in scripts in process.
    /// </summary>
    /// <param name="process">Type of Action-Process.</param>
    public float                         Processing(UIBaseBonusItem.ProcessType process) {
      // Processing runs at most once until Clear resets the flag.
      if (!alreadyUnpacked || _currentUIBonusItems.Count == 0 || _alreadyProcessing) {
        return 0f;
      }

      _alreadyProcessing = true;
      var longiest = 0f;
      for (var i = 0; i < _currentUIBonusItems.Count; i++) {
        var uiBonusItem = _currentUIBonusItems[i];
        // The longest delay is returned, so a caller can wait for every item to finish.
        var delay = uiBonusItem.Processing(process);
        longiest = Mathf.Max(delay, longiest);
      }

      return longiest;
    }
    /// <summary>
    /// Clear the all scripts and UI objects.
    /// </summary>
    public void                          Clear() {
      // Clear resets every state flag, so the controller can add and unpack again.
      _alreadyProcessing = false;
      _currentBonusItems.Clear();
      _currentUIBonusItems.Clear();
      if (_currentBonusItemContainer != null) {
        _currentBonusItemContainer.Clear();
      }
      _currentBonusItemContainer = null;
    }

    private GameObject GetUIBonusItemTemplate(BonusItem data) {
      var instance = listUIBonusItemTemplate.FirstOrDefault(
        template => template.type == data.bonusItemType);
      if (instance == null) {
        Log.Error("[BonusUnpackController::GetUIBonusItemTemplate] For bonus item:{0} not regestered ui template",data.bonusItemType);
        return null;
      }
      return instance.gameObject;
    }
    private void GetBonusContainer(int itemCounts) {
      // An exact placeholder count is preferred, otherwise the largest container. The result is
      // null if there are no containers.
      var  container = bonusItemContainers.FirstOrDefault(cont => cont.placeholders.Count == itemCounts);
      if (container == null) {
        container = bonusItemContainers.OrderByDescending(cont => cont.placeholders.Count).FirstOrDefault();
      }
      _currentBonusItemContainer = container;
    }
  }
}
