
/*
 * Runs the lobby shop screen. It builds a scrolling grid of shop items, skins or upgrade steps
 * from the content tables, decorates whichever cell the centerer reports as centered, and turns
 * button presses into the OnBuy, OnUpgrade and OnEquip events. The selection (slot, artikul, tab,
 * upgrade mode) lives in static fields, so callers can set it through SelectSlot and
 * SelectArtikulId before the HUD switches to the shop state. OnHudStateChanged then re-caches the
 * player's owned artikuls from the slot manager's 'p' and 'w' slot lists and rebuilds the grid.
 * The list and skin views fill the grid three items per frame, and centering is ignored until the
 * grid reports a reposition. Per-command flags drop repeated clicks until a slot or skin update
 * arrives.
 */
using Game.GameStates;

namespace Game.Gui
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using DG.Tweening;
    using SolleTo.Infrastructure;
    using SolleTo.Utils;
    using SolleTo.Sounds;
    using CraftyNetworkEngine;
    using EvriNex.Gui;
    using EvriNex.Infrastructure;
    using EvriNex.Player;
    using EvriNex.Managers;
    using EvriNex.Logic;
    using EvriNex.Models;
    using EvriNex.Content;
    using EvriNex.Windows;
    using Game.GameStates;
    
    /// <summary>
    /// The HUD state switcher shows and hides this screen's hierarchy through ShopVisibilityType,
    /// so opening and closing come from state changes rather than direct calls.
    /// </summary>
    public class ShopHudProject : HeadUpDisplay, IShopHud
    {
        // Constants:
        private const long ShopVisibilityType = 268435456L;
        /// <summary>
        /// Target states that OnClose passes to hudStateSwitcher.Switch: the inventory state when
        /// the shop was opened from the inventory, the lobby state otherwise.
        /// </summary>
        private const long InventoryVisibilityType = 134234112L;
        private const long LobbyVisibilityType = 1677745184L;
        /// <summary>
        /// Scene id handed to the CatalogLoader that loads the item icons.
        /// </summary>
        private const int SCENE_ID_LOBBY = 0;
        /// <summary>
        /// Item widget heights in the grid; skin cells use the taller one.
        /// </summary>
        private const int SIZE_COMMON = 560;
        private const int SIZE_SKIN = 645;
        /// <summary>
        /// Zoom factors handed to each cell's scaler, for skin icons and artikul icons
        /// respectively.
        /// </summary>
        private const float ZOOM_SIZE = 0.15f;
        private const float ZOOM_NULL = 0.2f;
        /// <summary>
        /// Grid cell widths; UpdateScrollPosition picks the narrower one for the skins grid.
        /// </summary>
        private const float CELL_WIDTH = 530f;
        private const float CELL_WIDTH_SKIN = 340f;
        /// <summary>
        /// Sound ids: the first plays whenever a cell is decorated as centered, the second when the
        /// lobby actor is re-equipped.
        /// </summary>
        private const int SHOP_CLICK = 183;
        private const int WEAPON_SWAP = 82;
        /// <summary>
        /// Artikul type id that IsNeedSwap checks to let already owned armor be bought without a
        /// swap.
        /// </summary>
        private const int ARMOR_TYPE_ID = 6;

        // Static:
        private static HashSet<int> _userArtikuls = new HashSet<int>();
        /// <summary>
        /// _userArtikuls holds every artikul found in panel or inventory slots; this set holds only
        /// those found in panel slots, which IsEquipped and EquipArtikul treat as equipped.
        /// </summary>
        private static HashSet<int> _userPanelArtikuls = new HashSet<int>();
        /// <summary>
        /// Cached slot per owned artikul. When the same artikul sits in several slots,
        /// CacheUserSlotsForType keeps the slot with the largest count.
        /// </summary>
        private static Dictionary<int, SlotData> _userSlots = new Dictionary<int, SlotData>();
        /// <summary>
        /// Panel artikul per slot type, where the first one found wins. EquipArtikul uses it as the
        /// artikul being replaced, and the params panel uses it as the comparison.
        /// </summary>
        private static Dictionary<int, ArtikulsEntries> _mapUserPanelArtikuls = new Dictionary<int, ArtikulsEntries>();
        
        /// <summary>
        /// Slot types whose details show the common and additional parameter panels.
        /// </summary>
        private static HashSet<ArtikulSlotType> _commonParamSlots = new HashSet<ArtikulSlotType>
        {
            ArtikulSlotType.AUTOMATIC,
            ArtikulSlotType.SNIPER,
            ArtikulSlotType.ROCKET_LAUNCHER,
            ArtikulSlotType.PISTOL,
            ArtikulSlotType.SHOTGUN,
            ArtikulSlotType.MELEE,
            ArtikulSlotType.BLOCK_1,
            ArtikulSlotType.BLOCK_2,
            ArtikulSlotType.BLOCK_3
        };
        
        /// <summary>
        /// Checked by InitSummaryParams only after _commonParamSlots, so a slot type in both sets
        /// gets the common panels.
        /// </summary>
        private static HashSet<ArtikulSlotType> _iconParamSlots = new HashSet<ArtikulSlotType>();
        /// <summary>
        /// Slot types whose cells hide the power container, as IsShowPower decides.
        /// </summary>
        private static HashSet<ArtikulSlotType> _noPowerSlots = new HashSet<ArtikulSlotType>
        {
            ArtikulSlotType.BLOCK_1,
            ArtikulSlotType.BLOCK_2,
            ArtikulSlotType.BLOCK_3,
            ArtikulSlotType.AMULET,
            ArtikulSlotType.AID_KIT
        };
        
        /// <summary>
        /// For these block slot types, IsEquipped(ShopItemData) returns false regardless of what
        /// the panel holds.
        /// </summary>
        private static HashSet<ArtikulSlotType> _noEquipSlots = new HashSet<ArtikulSlotType>
        {
            ArtikulSlotType.BLOCK_1,
            ArtikulSlotType.BLOCK_2,
            ArtikulSlotType.BLOCK_3
        };
        
        // Vars for opened state:
        private static ShopItemData _shopItemData = null; // SelectShopItemData
        /// <summary>
        /// Kept static so the selection survives closing and reopening the shop. The SelectSlot
        /// setter also derives _selectType and _isSkins from it.
        /// </summary>
        private static ArtikulSlotType _selectSlot = ArtikulSlotType.AUTOMATIC; // SelectSlot
        private static int _selectArtikulId = 0; // SelectArtikulId
        private static int _selectSkinId = 0;
        /// <summary>
        /// Artikul the upgrade view was opened for. A nonzero value makes OnClose go back to the
        /// list instead of closing, and shifts the grid's startup index one step forward.
        /// </summary>
        private static int _selectUpgradeArtikulId = 0;
        private static int _selectType = 0; // Select shop tab
        /// <summary>
        /// View mode: the upgrade chain, the skins grid, or, when both are false, the category list
        /// chosen by _selectType.
        /// </summary>
        private static bool _isUpgrades = false;
        private static bool _isSkins = false;
        private static bool _fromInventory = false;// FromInventory
        /// <summary>
        /// Set when SelectArtikulId jumps straight into the upgrade view. OnClose then clears the
        /// upgrade id, so back closes the shop instead of returning to the list.
        /// </summary>
        private static bool _instantUpgrade = false;
        
        // Instance:
        private Dictionary<int, ShopHudItemHierarchy> _items = new Dictionary<int, ShopHudItemHierarchy>();
        private ShopHudHierarchyProject _hierarchy;
        private CatalogLoader<ShopHudCatalogItem> _catalogLoader;
        private SlotManager _slotManager;
        private MyPlayerManager _myPlayerManager;
        private ActorHolder _actorHolder;
        private PlayerMoodLogic _playerMoodLogic;
        private PlayerSkinsManager _playerSkinManager;
        /// <summary>
        /// Server connection used for set-skin requests and for upgrade replies.
        /// </summary>
        private IShopOnline _shopOnline;
        /// <summary>
        /// Entries shown in the grid, in grid order, so entry i belongs to grid child i.
        /// </summary>
        private List<ShopItemData> _listContent;
        /// <summary>
        /// Entry last reported as centered. The button bar, the params panels and the default
        /// argument of IsBought, IsEquipped, IsLock and GetAmount all read it.
        /// </summary>
        private ShopItemData _currentShopData;
        /// <summary>
        /// Only ReselectCurrentUpgradeArtikul sets and reads it, and it clears it again in the same
        /// pass.
        /// </summary>
        private ShopItemsEntries _reselectShopData;
        private bool _isOpened = false;
        private bool _isTryUpgrade = false;
        /// <summary>
        /// Guards against repeated commands: each is set when an action starts and cleared by
        /// SelectContent, OnAnySlotUpdated and OnSkinBought. CheckSendStatistics reads them to tell
        /// whether an update came from a shop action.
        /// </summary>
        private bool _isCommandProcessing;
        private bool _isCommandBuyProcessing;
        private bool _isCommandUpgradeProcessing;
        private bool _isUpgradeProcessing = false;
        /// <summary>
        /// True while the grid is being filled. OnShopItemCentered ignores centering until
        /// OnRepositionGrid clears it.
        /// </summary>
        private bool _isBlockInitCenteredItem = false;
        /// <summary>
        /// Set by OnMoodForNextUpgrade while in the upgrade view; TrySpringToNextItem consumes it.
        /// </summary>
        private bool _needToSpringNext = false;
        /// <summary>
        /// Count of upgrade steps missing from the non-hidden list. It is added to a cell's index
        /// to get the displayed upgrade number.
        /// </summary>
        private int _diffUprgadeIndex = 0;
        private int _excludeShopItemId = 0;
        /// <summary>
        /// Blocks OnGoBackFromUpgrades while an upgrade request is outstanding. It is cleared by
        /// the server reply or by _backLockTimer after two seconds.
        /// </summary>
        private bool _backLock = false;
        private UnityTimer _backLockTimer;
        /// <summary>
        /// True when the selected artikul has no next visible upgrade, so the upgrade grid shows
        /// the artikul itself.
        /// </summary>
        private bool isMaxUpgrade;

        /// <summary>
        /// Local positions for the title in skin cells and in common cells, and the base position
        /// of the power container. The upgrade view puts that container 73 units lower.
        /// </summary>
        private Vector3 itemTitlePosSkin = new Vector3(0, 120, 0);
        private Vector3 itemTitlePosCommon = new Vector3(0, 7, 0);
        private Vector3 powerPos = new Vector3(0, -218, 0);

        // Events:
        public event Func<int, bool> OnEquip;
        /// <summary>
        /// Handlers return whether the action went through, and on true the shop shows the change
        /// on the lobby actor. Subscribe adds EquipArtikul to OnEquip. OnBuy and OnUpgrade are
        /// raised without a null check, so they need a subscriber before their buttons are used.
        /// </summary>
        public event Func<ShopItemsEntries, bool> OnUpgrade;
        public event Func<ShopItemsEntries, bool, bool> OnBuy;

        // Publics:
        public static bool BackFromUpgradeProcessing = false;
        /// <summary>
        /// Set by callers that open the shop from the inventory; OnClose switches back to the
        /// inventory state and resets it.
        /// </summary>
        public static bool FromInventory
        {
            get { return _fromInventory; }
            set { _fromInventory = value; }
        }
        /// <summary>
        /// Entry last decorated as centered, or null before any centering.
        /// </summary>
        public static ShopItemData SelectShopItemData { get { return _shopItemData; } }
        /// <summary>
        /// Setting the slot picks its tab through ShopHudTabs and leaves the upgrade view; setting
        /// SKIN, for example, turns on the skins grid.
        /// </summary>
        public static ArtikulSlotType SelectSlot
        {
            get
            {
                return _selectSlot;
            }
            set
            {
                _selectSlot = value;
                _selectType = ShopHudTabs.GetShopType(_selectSlot);
                _isSkins = (_selectSlot == ArtikulSlotType.SKIN);
                _isUpgrades = false;
            }
        }
        /// <summary>
        /// The setter resolves an artikul into its slot, tab and view. For an artikul that has a
        /// downgrade the player doesn't own, it switches to the upgrade view and selects the
        /// downgrade instead.
        /// </summary>
        public static int SelectArtikulId
        {
            get
            {
                return _selectArtikulId;
            }
            set
            {
                _selectArtikulId = value;
                if (_selectArtikulId > 0)
                {
                    ArtikulsEntries artikul;
                    if (GameEngineContentMap.Artikuls.TryGetValue(_selectArtikulId, out artikul))
                    {
                        // No slot type falls back to the automatic weapons.
                        _selectSlot = (ArtikulSlotType)(artikul.artikul_slot_type != (int)ArtikulSlotType.NONE ? artikul.artikul_slot_type : (int)ArtikulSlotType.AUTOMATIC);
                        // The first shop item that sells this artikul decides the tab through its
                        // category.
                        var shopItem = GameEngineContentMap.ShopItems.Values.FirstOrDefault(shopData => {
                            return shopData != null &&
                                shopData.artikulId == _selectArtikulId;
                        });
                        if (shopItem != null)
                        {
                            _selectType = shopItem.categoryId;
                            // Example: selecting a level-3 weapon whose level 3 the player doesn't
                            // own sets _isUpgrades and selects its level-2 downgrade, so the
                            // upgrade view opens on the step after it.
                            _isUpgrades = (shopItem.downgrade != null && !_userArtikuls.Contains(shopItem.artikulId));
                            if (_isUpgrades)
                            {
                                _selectArtikulId = shopItem.downgrade.artikulId;
                                _selectUpgradeArtikulId = shopItem.downgrade.artikulId;
                                _instantUpgrade = true;
                            }
                        }
                    }
                }
                else if (_selectSlot == ArtikulSlotType.BLOCK_1 || _selectSlot == ArtikulSlotType.BLOCK_2 || _selectSlot == ArtikulSlotType.BLOCK_3)
                {
                    // With no artikul given and a block slot selected, this picks the first
                    // artikul of that slot type from the content table, or 0 if there is none.
                    var shopItem = GameEngineContentMap.Artikuls.Values.FirstOrDefault(data => data.artikul_slot_type == (int)_selectSlot);
                    _selectArtikulId = (shopItem != null ? shopItem.id : 0);
                }
            }
        }
        public bool IsOpened { get { return _isOpened; } }
        public bool IsUpgrades { get { return _isUpgrades; } }
        public BackButtonWidget BackButtonWidget { get { return _hierarchy.backButtonWidget; } }


        /// <summary>
        /// The hierarchy is built, events are hooked and slots are cached before the switcher is
        /// hooked, because OnHudStateChanged reads all of them. The centerer stays disabled until
        /// content is inflated.
        /// </summary>
        public ShopHudProject() : base()
        {
            Init();
            Subscribe();
            CacheUserSlots();

            hudStateSwitcher.Changed += OnHudStateChanged;
            LobbyStateController.OnActorHolderCreated += OnActorHolderCreated;
            
            _hierarchy.centerer.enabled = false;
        }
        
        /// <summary>
        /// Refetches the player manager, which the skin, level and visibility code reads.
        /// </summary>
        public override void Resubscribe()
        {
            SingletonManager.Get<MyPlayerManager>(out _myPlayerManager);
        }

        // PRIVATES

        // Initializers
        private void Init()
        {
            // Instantiates the shop UI under the NGUI root. Every other member reaches the widgets
            // through _hierarchy, so this must run first.
            _hierarchy = prefabsManager.InstantiateIn<ShopHudHierarchyProject>("UIShopHudProject", nguiManager.UiRoot.transform);
            _catalogLoader = new CatalogLoader<ShopHudCatalogItem>(SCENE_ID_LOBBY);
            
            _listContent = new List<ShopItemData>();

            // From here on the switcher shows the hierarchy whenever its selected state contains
            // ShopVisibilityType.
            hudStateSwitcher.Register(ShopVisibilityType, _hierarchy);
            ButtonSet.Up(_hierarchy.moneyWidget.BankButton, OnOpenBank, ButtonSetGroup.HudButtons);
            ButtonSet.Up(_hierarchy.moneyWidget.moneyButton, OnOpenBank, ButtonSetGroup.HudButtons);
            ButtonSet.Up(_hierarchy.moneyWidget.ChestButton, OnOpenChest, ButtonSetGroup.HudButtons);
        }

        public override void Dispose()
        {
            LobbyStateController.OnActorHolderCreated -= OnActorHolderCreated;
            // A shop disposed while open leaves the slots' static event, which outlives it.
            SlotLogic.AnySlotUpdated -= OnAnySlotUpdated;

            // Destroying the root object takes all grid cells with it.
            GameObject.Destroy(_hierarchy.gameObject);
        }

        /// <summary>
        /// Hooks the widget, mood, skin and slot events and fetches the singletons. It runs from
        /// the constructor and again on each entry into the shop state; Unsubscribe undoes it on
        /// leaving.
        /// </summary>
        private void Subscribe()
        {
            _hierarchy.backButtonWidget.OnBackButton += OnClose;
            _hierarchy.headTabs.tabs.onSelectedTab += OnSelectTab;
            _hierarchy.grid.onReposition += OnRepositionGrid;
            
            SingletonManager.Get<PlayerMoodLogic>(out _playerMoodLogic);
            _playerMoodLogic.MoodForNextUpgrade += OnMoodForNextUpgrade;

            SingletonManager.Get<PlayerSkinsManager>(out _playerSkinManager);
            _playerSkinManager.OnSkinBought += OnSkinBought;
            _playerSkinManager.OnSkinUpdate += OnSkinBought;

            // EquipArtikul becomes the handler whose result OnEquipArtikul checks.
            OnEquip += EquipArtikul;

            SlotLogic.AnySlotUpdated += OnAnySlotUpdated;

            SingletonManager.Get<IShopOnline>(out _shopOnline);
        }

        /// <summary>
        /// Singletons fetched in Subscribe stay cached; only the handlers are removed.
        /// </summary>
        private void Unsubscribe()
        {
            _hierarchy.backButtonWidget.OnBackButton -= OnClose;
            _hierarchy.headTabs.tabs.onSelectedTab -= OnSelectTab;
            _hierarchy.grid.onReposition -= OnRepositionGrid;

            _playerMoodLogic.MoodForNextUpgrade -= OnMoodForNextUpgrade;

            _playerSkinManager.OnSkinBought -= OnSkinBought;
            _playerSkinManager.OnSkinUpdate -= OnSkinBought;
            OnEquip -= EquipArtikul;

            SlotLogic.AnySlotUpdated -= OnAnySlotUpdated;
        }

        // Selectors
        private void SelectContent(bool activeTab = false)
        {
            // Picks which list to build from the view flags. With activeTab true, the tab widget
            // selects the slot's tab, whose onSelectedTab reaches OnSelectTab and rebuilds; with
            // false, the list is built directly. The command flags are cleared at the end so the
            // rebuilt view accepts clicks again.
            _hierarchy.buttons.ClearAnimationsContainers();
            
            // The upgrade view shows no tab bar.
            if (_isUpgrades)
            {
                InitUpgradeContent();
                _hierarchy.headTabs.gameObject.SetActive(false);
                _hierarchy.headTabs.tabs.ClearTabs();
            }
            else if (_isSkins)
            {
                _hierarchy.headTabs.gameObject.SetActive(true);
                if (activeTab)
                    _hierarchy.headTabs.SelectTab(SelectSlot);
                else
                    InitSkinContent();
                _hierarchy.headTabs.tabs.ClearTabs();
            }
            else
            {
                _hierarchy.headTabs.gameObject.SetActive(true);
                if (activeTab)
                    _hierarchy.headTabs.SelectTab(SelectSlot);
                else
                    InitContent();
            }
                
            _isCommandProcessing = false;
            _isCommandBuyProcessing = false;
            _isCommandUpgradeProcessing = false;
        }

        // Initializers
        private void InitContent()
        {
            // Builds the list for the current category from all shop items, sorted by sort_val. It
            // then makes the equipped item the one to center and fills the grid in batches.
            _listContent.Clear();
            _isBlockInitCenteredItem = true;

            // An item is listed when it is in this category and either owned (valid by downgrades,
            // not soft-off) or on sale. On sale means not soft-off, not hidden, no upgrade of it
            // owned, and either no downgrade or a soft-off downgrade. Example chain A1, A2, A3
            // with A2 owned and A2 in A1's upgrade list: A1 is dropped for its owned upgrade, A2
            // is listed as owned, and A3 is dropped unless A2 is soft-off.
            List<ShopItemsEntries> list = GameEngineContentMap.ShopItems.Values.Where(data => {
                bool artikulExists = (data.artikul != null);
                if (!artikulExists)
                    return false;
                
                bool isType = (data.categoryId == _selectType);
                bool isBought = _userArtikuls.Contains(data.artikul.id);
                bool isHidden = (data.hidden == 1);
                bool isSoftOff = (data.soft_off == 1);
                bool isValidByDowngrades = IsValidByDowngrades(data);
                
                bool isBoughtOrActive = isType &&
                    (isBought && isValidByDowngrades && !isSoftOff);
                if (isBoughtOrActive)
                    return true;

                return isType &&
                    !isSoftOff &&
                    !isHidden &&
                    IsValidByUpgrades(data) &&
                    (isValidByDowngrades || data.downgrade.soft_off == 1);
            }).ToList();

            list.Sort((ShopItemsEntries a, ShopItemsEntries b) => a.sort_val.CompareTo(b.sort_val));

            foreach (ShopItemsEntries item in list)
            {
                _listContent.Add(new ShopItemData { id = item.id, shopData = item, isSkin = false });
            }

            // If nothing in this category is equipped, the previous _selectArtikulId is kept for
            // centering.
            ShopItemData equipedItem = _listContent.Find(IsEquipped);
            if (equipedItem != null)
            {
                _selectArtikulId = equipedItem.shopData.artikulId;
                Log.Info(">>> ShopHudProject::InitContent > _selectArtikulId: {0}", _selectArtikulId);
            }

            InflateContentDeferred();
        }

        private void InitSkinContent()
        {
            // Lists owned skins first (regular ones, then gotcha ones not already among them),
            // then all valid unowned skins, each group sorted by sort_val. The player's current
            // skin is the one to center.
            _isBlockInitCenteredItem = true;
            _selectSkinId = _myPlayerManager.model.SkinId;
            
            List<SkinsEntries> listBoughtSkins = new List<SkinsEntries>();
            // init bought skins
            foreach (SkinEntryView skin in _playerSkinManager.Skins)
            {
                if (skin.isBought)
                    listBoughtSkins.Add(skin.skinData);
            }

            // init bought gotcha skins
            List<SkinsEntries> listBoughtGotchaSkins = new List<SkinsEntries>();
            foreach (SkinEntryView skin in _playerSkinManager.GotchaSkins)
            {
                if (skin.isBought)
                    listBoughtGotchaSkins.Add(skin.skinData);
            }
            // Except drops gotcha entries that compare equal to a regular owned entry, so a skin
            // owned in both lists appears once.
            listBoughtGotchaSkins = listBoughtGotchaSkins.Except(listBoughtSkins).ToList();
            listBoughtSkins.AddRange(listBoughtGotchaSkins);
            listBoughtSkins.Sort((SkinsEntries a, SkinsEntries b) => a.sort_val.CompareTo(b.sort_val));

            // init available skins
            List<SkinsEntries> listAvailableSkins = GameEngineContentMap.Skins.Values.Where(data => data.IsValid).ToList();
            // Owned skins are removed here, so each skin lands in exactly one of the two groups.
            listAvailableSkins = listAvailableSkins.Except(listBoughtSkins).ToList();
            listAvailableSkins.Sort((SkinsEntries a, SkinsEntries b) => a.sort_val.CompareTo(b.sort_val));

            List<ShopItemData> list = new List<ShopItemData>();
            foreach (SkinsEntries item in listBoughtSkins)
            {
                list.Add(new ShopItemData { id = item.id, skinData = item, isSkin = true });
            }
            foreach (SkinsEntries item in listAvailableSkins)
            {
                list.Add(new ShopItemData { id = item.id, skinData = item, isSkin = true });
            }
            // The list is replaced only after it is fully built.
            _listContent.Clear();
            _listContent.AddRange(list);
            InflateContentDeferred();
        }

        private void ReInitUpgradeContent()
        {
            // Runs when the upgrade counter animation on the last cell finishes. It unhooks itself
            // and recomputes the next visible upgrade for the now upgraded _selectArtikulId. It
            // reuses grid child 0 in place instead of rebuilding the grid. It then sets the
            // selection and summary directly, because no centering event follows.
            Log.Info("ShopHudProject::ReInitUpgradeContent");
            lastItem.powerValueForUpgrade.OnAimationCompleted -= ReInitUpgradeContent;
            ArtikulsEntries artikul;
            GameEngineContentMap.Artikuls.TryGetValue(_selectArtikulId, out artikul);
            if (artikul == null)
                return;

            List<ShopItemsEntries> notHiddenUpgradeList = artikul.shopItem.GetUpgradeList(false, true);
            // Example: a full chain of 5 and a non-hidden list of 3 give 2, so index 0 is shown as
            // upgrade 2.
            _diffUprgadeIndex = artikul.shopItem.GetFullUpgradeList().Count - notHiddenUpgradeList.Count;

            _isBlockInitCenteredItem = true;
            _listContent.Clear();
            // The upgrade grid holds a single card: the next visible upgrade, or the artikul
            // itself when it is at max level.
            ShopItemsEntries next = artikul.shopItem.GetNextNonHiddenUpgrade();
            isMaxUpgrade = false;
            if (next != null)
            {
                _listContent.Add(new ShopItemData { id = next.id, shopData = next, isSkin = false });
            }
            else
            {
                isMaxUpgrade = true;
                _listContent.Add(new ShopItemData { id = artikul.shopItem.id, shopData = artikul.shopItem, isSkin = false });
            }

            // Without an existing cell to reuse, the list is updated but the card, title and
            // summary are left as they were.
            var child = _hierarchy.grid.GetChild(0);
            if (child == null)
                return;
            var item = child.GetComponent<ShopHudItemHierarchy>();
            InitItem(item, _listContent[0], 0);
            ClearTrashContent();
 
            _catalogLoader.Load();
            InitTitle();

            // Selected and summarised here because _isBlockInitCenteredItem keeps the centerer's
            // callback from doing it.
            _currentShopData = _listContent[0];
            InitCenteredItem(_listContent[0]);
            InitSummary();
        }

        private void InitUpgradeContent()
        {
            // Builds the same single-card list as ReInitUpgradeContent, but through
            // InflateContent, which rebuilds the grid. _excludeShopItemId is reset afterwards.
            ArtikulsEntries artikul;
            GameEngineContentMap.Artikuls.TryGetValue(_selectArtikulId, out artikul);

            List<ShopItemsEntries> notHiddenUpgradeList = artikul.shopItem.GetUpgradeList(false, true);
            _diffUprgadeIndex = artikul.shopItem.GetFullUpgradeList().Count - notHiddenUpgradeList.Count;

            _isBlockInitCenteredItem = true;
            _listContent.Clear();
            ShopItemsEntries next = artikul.shopItem.GetNextNonHiddenUpgrade();
            isMaxUpgrade = false;
            if (next != null)
            {
                _listContent.Add(new ShopItemData { id = next.id, shopData = next, isSkin = false });
            }
            else
            {
                isMaxUpgrade = true;
                _listContent.Add(new ShopItemData { id = artikul.shopItem.id, shopData = artikul.shopItem, isSkin = false });
            }

            InflateContent();
            _excludeShopItemId = 0;
        }

        private void InflateContent()
        {
            // Rebuilds the grid in one pass: it clears loaded icons, the cell map and the grid
            // children, creates one cell per entry, drops extra children, sets up the spring at
            // the startup index and starts icon loading. The grid is enabled on the next frame and
            // the centerer after a 0.2 s timer.
            UnloadContent();
            ClearContent();

            UnityEvent.OnNextUpdate(() =>
            {
                _hierarchy.grid.enabled = true;
            });
            UnityTimer startupTimer = new UnityTimer(0.2f, true);
            startupTimer.Completeted += () =>
            {
                _hierarchy.centerer.enabled = true;
            };
            
            // The startup index is the entry that matches the selected artikul or skin, or -1 if
            // none matches.
            int startupIndex = _listContent.FindIndex(data => {
                if (!data.isSkin)
                    return (data.shopData.artikulId == _selectArtikulId);
                else
                    return (data.skinData.id == _selectSkinId);
            });

            UpdateScrollPosition();
            // ClearGrid detaches every child before destroying it, so old cells no longer count as
            // grid children.
            ClearGrid();
            for (int i = 0; i < _listContent.Count; i++)
            {
                ShopHudItemHierarchy item = null;

                var shopData = _listContent[i];

                var child = _hierarchy.grid.GetChild(i);
                if (child == null)
                {
                    item = prefabsManager.InstantiateNGUIIn<ShopHudItemHierarchy>("UIShopHudItem", _hierarchy.grid.gameObject);
                }
                else
                {
                    item = child.GetComponent<ShopHudItemHierarchy>();
                }

                InitItem(item, shopData, i);
            }

            ClearTrashContent();
            // While an upgrade id is set, the spring starts one step further on, capped at the
            // last index. Example: 1 entry matched at 0 gives Min(0, 1) = 0.
            startupIndex = (_selectUpgradeArtikulId > 0 ? Mathf.Min(_listContent.Count - 1, ++startupIndex) : startupIndex);
            _hierarchy.spring.Setup(_listContent.Count, startupIndex);
            _catalogLoader.Load();

            InitTitle();
        }

        private void InflateContentDeferred()
        {
            // Split build: the first part clears and prepares the grid, then the loop adds cells
            // three per frame.
            InflateContentPartOne();
            InflateContentLoop();
        }

        private void InflateContentPartOne()
        {
            UnloadContent();
            ClearContent();

            UpdateScrollPosition();
            ClearGrid();

            // Unlike InflateContent, this enables the grid and centerer right away; centering is
            // still ignored while _isBlockInitCenteredItem is set.
            _hierarchy.grid.gameObject.SetActive(true);
            _hierarchy.grid.enabled = true;
            _hierarchy.centerer.enabled = true;
        }

        /// <summary>
        /// Builds cells from index onward. On reaching index + 3 it schedules itself for the next
        /// frame at that position and sets the spring to the cells built so far, spreading
        /// instantiation over frames. Example: 8 entries build cells 0-2, 3-5 and then 6-7, and the
        /// last call finishes the build.
        /// </summary>
        private void InflateContentLoop(int index = 0)
        {
            int inflateCount = 3;
            for (int i = index; i < _listContent.Count; i++)
            {
                if (i == index + inflateCount)
                {
                    // The lambda captures the shared loop variable, but the method returns right
                    // after, so the scheduled start is index + 3.
                    UnityEvent.OnNextUpdate(() => InflateContentLoop(i));

                    int startupIndex = _listContent.FindIndex(sid => {
                        if (!sid.isSkin)
                            return (sid.shopData.artikulId == _selectArtikulId);
                        else
                            return (sid.skinData.id == _selectSkinId);
                    });
                    startupIndex = (_selectUpgradeArtikulId > 0 ? Mathf.Min(_listContent.Count - 1, ++startupIndex) : startupIndex);
                    // The spring count here is i, the number of cells created so far.
                    _hierarchy.spring.Setup(i, startupIndex);
                    _catalogLoader.Load();
                    return;
                }

                ShopHudItemHierarchy item = null;
                ShopItemData shopData = _listContent[i];
                var child = _hierarchy.grid.GetChild(i);
                if (child == null)
                {
                    item = prefabsManager.InstantiateNGUIIn<ShopHudItemHierarchy>("UIShopHudItem", _hierarchy.grid.gameObject);
                }
                else
                {
                    item = child.GetComponent<ShopHudItemHierarchy>();
                }

                InitItem(item, shopData, i);
                // Repositioning after each cell keeps the partly built grid laid out as it grows.
                _hierarchy.grid.Reposition();
            }

            InflateContentFinishPart();
        }

        private void InflateContentFinishPart()
        {
            // Runs once after the last batch: it trims leftover children, restarts icon loading
            // and queues a final reposition and spring setup for the full count, run on the frame
            // after the QueueManager executes the task.
            ClearTrashContent();

            int startupIndex = _listContent.FindIndex(data => {
                if (!data.isSkin)
                    return (data.shopData.artikulId == _selectArtikulId);
                else
                    return (data.skinData.id == _selectSkinId);
            });
            startupIndex = (_selectUpgradeArtikulId > 0 ? Mathf.Min(_listContent.Count - 1, ++startupIndex) : startupIndex);

            _catalogLoader.Load();

            QueueManager queue = SingletonManager.Get<QueueManager>();
            queue.AddTask(() => {
                UnityEvent.OnNextUpdate(() => {
                    _hierarchy.grid.Reposition();
                    _hierarchy.spring.Setup(_listContent.Count, startupIndex);
                });
            });

            InitTitle();
        }

        /// <summary>
        /// Cell most recently passed to InitItem. The upgrade view holds one card, so the upgrade
        /// animation and ReInitUpgradeContent use this field to reach it.
        /// </summary>
        public static ShopHudItemHierarchy lastItem;
        /// <summary>
        /// Fills one grid cell in three steps. First come the view-specific labels: the upgrade
        /// step with its power gain, or the title, level badge and power. Then the layout and icon
        /// for a skin or an artikul. Last come the collider, the centering callback and the icon
        /// load, and the cell is recorded in _items under the entry id.
        /// </summary>
        private void InitItem(ShopHudItemHierarchy item, ShopItemData data, int index)
        {
            lastItem = item;

            if (_isUpgrades)
            {
                item.titleUp.gameObject.SetActive(true);
                item.upgradeLevelIcon.gameObject.SetActive(false);
                item.maxText.gameObject.SetActive(false);

                item.title.gameObject.SetActive(false);
                item.powerValueForUpgrade.gameObject.SetActive(true);

                item.titleUp.gameObject.SetActive(false);
                item.powerValueForUpgrade.gameObject.SetActive(true);
                item.powerValue.gameObject.SetActive(false);

                item.equipped.gameObject.SetActive(false);

                // At max upgrade there is no previous step, so the power is compared with itself
                // and the gain label stays hidden.
                ShopItemData downgradeData = null;

                if (!isMaxUpgrade)
                {
                    var downgrade = data.shopData.downgrade;
                    if (downgrade != null)
                    {
                        downgradeData = new ShopItemData { id = downgrade.id, shopData = downgrade, isSkin = false };
                    }
                }

                int powerValue = data.shopData.artikul.rating;
                int downgradePowerValue = (downgradeData != null ? downgradeData.shopData.artikul.rating : powerValue);

                item.powerDiffValue.gameObject.SetActive(powerValue > downgradePowerValue);
                item.powerDiffValue.alpha = 0;

                // Fades the gain label in from transparent over 0.3 s.
                Sequence seq = DOTween.Sequence();
                seq.Insert(0.0f, DOTween.To(() => item.powerDiffValue.alpha, (float a) => {
                    item.powerDiffValue.alpha = a;
                }, 1.0f, 0.3f).SetEase(Ease.Linear));

                // Example: a rating of 120 over a downgrade rated 100 shows +20.
                item.powerDiffValue.text = "+" + Mathf.Abs(powerValue - downgradePowerValue);
                item.powerContainer.transform.localPosition = new Vector3(powerPos.x, powerPos.y - 73, powerPos.z);

                // The shown step number is the grid index plus the hidden-step count; a result of
                // 0 shows no label.
                int up = index + _diffUprgadeIndex;
                item.titleUp.text = (up != 0 ? UtilsLocalization.Localize("ui.shop.word.up", up) : string.Empty);
            }
            else
            {
                item.titleUp.gameObject.SetActive(false);
                item.title.gameObject.SetActive(true);
                item.powerDiffValue.gameObject.SetActive(false);
                item.powerValueForUpgrade.gameObject.SetActive(false);
                item.powerContainer.transform.localPosition = powerPos;
                // The position is set again on the next frame, after checking that the cell still
                // exists, since the grid may have been cleared in between.
                UnityEvent.OnNextUpdate(() => {
                    if (item != null && item.powerContainer != null)
                    {
                        item.powerContainer.transform.localPosition = powerPos;
                    }
                });
                item.powerValueForUpgrade.gameObject.SetActive(false);
                item.powerValue.gameObject.SetActive(true);

                item.title.text = (!data.isSkin ? data.shopData.artikul.WeaponTitle : data.skinData.title);
                if (data.isSkin)
                {
                    item.upgradeLevelIcon.gameObject.SetActive(false);
                    item.maxText.gameObject.SetActive(false);
                }
                else
                {
                    // The level badge appears only for artikuls whose chain has more than one
                    // step, and the MAX text only when such an artikul is also at its last step.
                    item.upgradeLevelIcon.gameObject.SetActive(data.shopData.GetFullUpgradeList().Count > 1);
                    item.maxText.gameObject.SetActive(data.shopData.IsMaxUpgrade && data.shopData.GetFullUpgradeList().Count > 1);
                    item.upgradeLevelText.text = data.shopData.artikul.WeaponLevel.ToString();
                }
                item.powerValue.text = (!data.isSkin ? data.shopData.artikul.rating.ToString() : string.Empty);
            }
            
            item.widget.height = (!data.isSkin ? SIZE_COMMON : SIZE_SKIN);

            // Skin cells use the skin icon with the larger zoom and hide their title, which stays
            // hidden even when the cell is centered.
            if (data.isSkin)
            {
                item.iconSkin.gameObject.SetActive(true);
                item.icon.gameObject.SetActive(false);
                item.scaler.Retarget(item.iconSkin, ZOOM_SIZE);
                item.iconSkin.UpdateAnchors();
                item.title.transform.localPosition = itemTitlePosSkin;
                item.title.gameObject.SetActive(false);
            }
            else
            {
                item.iconSkin.gameObject.SetActive(false);
                item.icon.gameObject.SetActive(true);
                item.icon.UpdateAnchors();
                item.scaler.Retarget(item.icon, ZOOM_NULL);
                item.title.transform.localPosition = itemTitlePosCommon;
            }

            item.amount.gameObject.SetActive(false);
            item.equipped.gameObject.SetActive(false);

            item.powerArrow.gameObject.SetActive(false);
            item.powerMaxValue.gameObject.SetActive(false);
            item.wearExpValue.gameObject.SetActive(false);
            // Skins and the slot types in _noPowerSlots hide the power row.
            item.powerContainer.gameObject.SetActive(IsShowPower(data));

            item.powerIcon.spriteName = "white_skull";			
			item.equippedLabel.text = UtilsLocalization.Localize("ui.shop.equipped");

            // The scaler calls OnShopItemCentered with this entry when the centerer centers the
            // cell.
            item.scaler.Setup(data, OnShopItemCentered, _hierarchy.centerer);

            item.powerLabel.text = UtilsLocalization.Localize("ui.shop.power");
			
            // Armor relabels the power row with the armor label and icon; other slot types keep
            // the power defaults set above.
            if (!data.isSkin)
            {
                ArtikulSlotType slotType = (ArtikulSlotType)data.shopData.artikul.artikul_slot_type;
                switch(slotType)
                {
                    case ArtikulSlotType.ARMOR:
                        item.powerLabel.text = UtilsLocalization.Localize("ui.shop.armor");
                        item.powerIcon.spriteName = "icon_armor_2";
                        break;
                }
			}

            InitBoxCollider(item, index);

            // Check yields the icon id from the path getter; Add attaches that id to the widget's
            // texture, and the following _catalogLoader.Load calls start loading.
            string iconId = (!data.isSkin ?
                _catalogLoader.Check(
                        data.shopData.artikul.large_icon,
                        data.shopData.artikul.GetFullLargeIconPath) :
                _catalogLoader.Check(
                        data.skinData.preview_picture,
                        data.skinData.GetFullPreviewPicturePath)
            );
            item.icon.mainTexture = lastItem.icon.mainTexture;
            _catalogLoader.Add(
                item.widget,
                (!data.isSkin ? item.icon : item.iconSkin),
                iconId,
                onFinished: null,
                onError: null,
                resizeStickers: !_isUpgrades
            );

            // On duplicate ids the first cell is kept, so only that cell answers InitCenteredItem
            // and ResetCenteredItem.
            if (!_items.ContainsKey(data.id))
                _items.Add(data.id, item);
        }

        /// <summary>
        /// Decorates the centered cell. It stores the entry as the static selection and sets the
        /// slot, then shows the stack amount, the equipped badge, the power row and the upgrade
        /// header. It compares power with the equipped item or the previous upgrade, shows the max
        /// rating when more upgrades exist, and plays the click sound. It stops right after storing
        /// the entry if the cell isn't in _items.
        /// </summary>
        private void InitCenteredItem(ShopItemData data)
        {
            ShopHudItemHierarchy item;

            _shopItemData = data;
            if (data == null || !_items.TryGetValue(data.id, out item))
                return;
            _selectSlot = (ArtikulSlotType)(!data.isSkin ? data.shopData.artikul.artikul_slot_type : 100);            

            int amount = 0;
            // Stackable artikuls show the owned count, for example x0 when none are owned.
            if (!data.isSkin && data.shopData.artikul.stack_size > 1)
            {
                SlotData userSlotData = null;
                if (_userSlots.TryGetValue(data.shopData.artikulId, out userSlotData))
                {
                    amount = (int)userSlotData.count;
                }

                item.amount.gameObject.SetActive(true);
                item.amount.text = string.Format("x{0}", amount);
            }
            else
            {
                item.amount.gameObject.SetActive(false);
            }

            if (!_isUpgrades)
                item.equipped.gameObject.SetActive(IsEquipped(data));
            else
                item.equipped.gameObject.SetActive(false);

            item.powerContainer.gameObject.SetActive(IsShowPower(data));

            if (_isUpgrades)
            {
                item.powerValueForUpgrade.gameObject.SetActive(true);
                item.powerValue.gameObject.SetActive(false);

                // At max upgrade the entry is compared with itself, so the difference is 0 and the
                // arrow, max and gain labels stay hidden.
                ShopItemsEntries downgradeArtikul = null;
                if (!isMaxUpgrade)
                {
                    downgradeArtikul = data.shopData.downgrade;
                }
                else
                {
                    downgradeArtikul = data.shopData;
                }

                ShopItemData downgradeData = new ShopItemData { id = downgradeArtikul.id, shopData = downgradeArtikul, isSkin = false };

                int powerValue = data.shopData.artikul.rating;
                int downgradePowerValue = (downgradeData != null ? downgradeData.shopData.artikul.rating : powerValue);

                _hierarchy.titleUpgrade.text = !data.isSkin ? data.shopData.artikul.WeaponTitle : data.skinData.title;
                if (!data.isSkin)
                {
                    if (!isMaxUpgrade)
                    {
                        // The header shows the level before this upgrade when one is pending, and
                        // the current level at max.
                        _hierarchy.levelUpgrade.text = (data.shopData.artikul.WeaponLevel-1).ToString();
                        _hierarchy.upgradeMaxTextLabel.gameObject.SetActive(!data.isSkin && data.shopData.downgrade != null && data.shopData.downgrade.IsMaxUpgrade);
                    }
                    else
                    {
                        _hierarchy.levelUpgrade.text = data.shopData.artikul.WeaponLevel.ToString();
                        _hierarchy.upgradeMaxTextLabel.gameObject.SetActive(!data.isSkin && data.shopData != null && data.shopData.IsMaxUpgrade);
                    }
                }
                if (!data.isSkin)
                    _hierarchy.upgradeTitle.SetValue(data.shopData.artikul.WeaponLevel, data.shopData.IsMaxUpgrade);
                item.powerContainer.transform.localPosition = new Vector3(powerPos.x, powerPos.y - 73, powerPos.z);

                if (powerValue == downgradePowerValue)
                {
                    item.powerArrow.gameObject.SetActive(false);
                    item.powerMaxValue.gameObject.SetActive(false);
                    item.powerDiffValue.gameObject.SetActive(false);
                }
                else
                {
                    item.powerArrow.gameObject.SetActive(false);
                    item.powerMaxValue.gameObject.SetActive(true);
                    item.powerDiffValue.gameObject.SetActive(true);

                    bool moreIsBetter = powerValue > downgradePowerValue;
                    // Example: a rating of 90 against 100 shows -10.
                    item.powerDiffValue.text = string.Format("{0}{1}", (!moreIsBetter ? "-" : "+"), Mathf.Abs(powerValue - downgradePowerValue));
                    item.powerDiffValue.alpha = 0;
                    DOTween.To(() => item.powerDiffValue.alpha, (float a) => {
                        item.powerDiffValue.alpha = a;
                    }, 1.0f, 0.25f);

                    item.powerAnchor.SetTarget(item.powerArrow);
                }

                // The experience text is prepared but kept hidden.
                if (data.shopData.artikul.upgrade_wear_exp > 0)
                {
                    item.wearExpValue.text = string.Format(
                        "{0} +{1}",
                        UtilsLocalization.Localize("ui.shop.exp"),
                        data.shopData.artikul.upgrade_wear_exp);
                    item.wearExpValue.gameObject.SetActive(false);
                }

                if (!data.isSkin)
                {
                    // The counter starts at the old rating and remembers the new one. Example: 120
                    // against 100 starts at 100 and targets 120, so the finished animation shows
                    // the gain.
                    item.powerValueForUpgrade.SetValueTextInstantly(data.shopData.artikul.rating - Mathf.Abs(powerValue - downgradePowerValue));
                    item.powerValueForUpgrade.RememberNextValue(data.shopData.artikul.rating);
                }
            }
            else
            {
                item.powerValue.gameObject.SetActive(true);
                item.powerValueForUpgrade.gameObject.SetActive(false);
                
                item.title.gameObject.SetActive(true);
                item.titleUp.gameObject.SetActive(false);
                item.title.text = (!data.isSkin ? data.shopData.artikul.WeaponTitle : data.skinData.title);

                item.powerMaxValue.gameObject.SetActive(false);
                item.powerDiffValue.gameObject.SetActive(false);

                // In the list view an arrow compares this item's rating with the tab's equipped
                // item: up when higher, down when lower. There is no arrow when the ratings are
                // equal, when this item is equipped, when it is a skin, or when nothing is
                // equipped.
                bool isEquipped = IsEquipped(data);
                if (!isEquipped)
                {
                    ShopItemData equipedItem = _listContent.Find(IsEquipped);
                    if (data.isSkin || equipedItem == null || data.shopData.artikul.rating == equipedItem.shopData.artikul.rating)
                    {
                        item.powerArrow.gameObject.SetActive(false);
                    }
                    else
                    {
                        bool moreIsBetter = (data.shopData.artikul.rating > equipedItem.shopData.artikul.rating);
                        item.powerArrow.spriteName = (!moreIsBetter ? "arrow_down" : "arrow_up");
                        item.powerArrow.gameObject.SetActive(true);
                    }
                }
                else
                {
                    item.powerArrow.gameObject.SetActive(false);
                }
                item.powerContainer.transform.localPosition = powerPos;

                // The anchor puts the power row beside the arrow, or beside the value for the
                // equipped item.
                item.powerAnchor.SetTarget(!isEquipped ? item.powerArrow : item.powerValue);

                item.powerValue.text = (!data.isSkin ? data.shopData.artikul.rating.ToString() : string.Empty);
            }
            
            // This runs after both branches, so for any artikul not at its last step it shows the
            // max label again, using the rating of the highest visible upgrade.
            if (!data.isSkin && !data.shopData.IsMaxUpgrade)
            {
                item.powerMaxValue.gameObject.SetActive(true);
                item.powerMaxValue.text = UtilsLocalization.Localize("ui.shop.word.max", data.shopData.GetMaxNonHiddenUpgrade().artikul.rating);
            }

            SoundProvider.PlaySingleSound2D(SHOP_CLICK);    
        }

        /// <summary>
        /// Removes the centered-only decorations from a cell that leaves the center; skins also
        /// hide their title again.
        /// </summary>
        private void ResetCenteredItem(ShopItemData data)
        {
            ShopHudItemHierarchy item;
            if (data == null || !_items.TryGetValue(data.id, out item))
                return;

            if (item == null)
                return;

            item.amount.gameObject.SetActive(false);
            item.equipped.gameObject.SetActive(false);
            item.powerArrow.gameObject.SetActive(false);
            item.powerMaxValue.gameObject.SetActive(false);
            item.wearExpValue.gameObject.SetActive(false);

            if (data.isSkin)
                item.title.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Edge cells get colliders three widths wide, shifted outward by one width, so the first
        /// and last cells can be grabbed beyond their edge. Middle cells get a centered collider of
        /// their own width. Example: a first cell 530 wide gets a 1590 wide collider centered at
        /// -530. A single-entry list takes the first-cell branch.
        /// </summary>
        private void InitBoxCollider(ShopHudItemHierarchy item, int index)
        {
            var collider = item.GetComponent<BoxCollider>();

            Vector3 center = collider.center;
            float x = item.widget.width;
            if (index == 0 || index == _listContent.Count - 1)
            {
                center.x = (index == 0 ? -item.widget.width : item.widget.width);
                x *= 3.0f;
            }
            else
            {
                center = Vector3.zero;
            }
            collider.center = center;
            collider.size = new Vector3(x, item.widget.height, 0.0f);
        }

        private void InitTitle()
        {
            // In the upgrade view the header takes its title, level and max label from the first
            // entry; in other views it is hidden.
            if (_isUpgrades)
            {
                _hierarchy.titleUpgradeContainer.gameObject.SetActive(_isUpgrades);
                ShopItemData data = _listContent[0];
                _hierarchy.titleUpgrade.text = (_listContent.Count <= 0 ? string.Empty : data.shopData.artikul.WeaponTitle);
                if (_listContent.Count > 0 && !data.isSkin)
                {
                    if (!isMaxUpgrade)
                    {
                        _hierarchy.levelUpgrade.text = (data.shopData.artikul.WeaponLevel-1).ToString();
                        _hierarchy.upgradeMaxTextLabel.gameObject.SetActive(data.shopData.downgrade != null  && data.shopData.downgrade.IsMaxUpgrade);
                    }
                    else
                    {
                        _hierarchy.levelUpgrade.text = data.shopData.artikul.WeaponLevel.ToString();
                        _hierarchy.upgradeMaxTextLabel.gameObject.SetActive(data.shopData != null && data.shopData.IsMaxUpgrade);
                    }
                }
                _hierarchy.levelUpgrade.text = (_listContent.Count <= 0 ? string.Empty : (data.shopData.artikul.WeaponLevel-1).ToString());
                if (_listContent.Count > 0)
                    _hierarchy.upgradeTitle.SetValue(data.shopData.artikul.WeaponLevel, data.shopData.IsMaxUpgrade);
            }
            else
            {
                _hierarchy.titleUpgradeContainer.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Wires the button bar to the action handlers and fills it for _currentShopData with the
        /// bought, equipped, locked and amount state. It then refreshes the params and description
        /// panels and reports entry into the shop or upgrade view to the tutorial.
        /// </summary>
        private void InitSummary()
        {
            _hierarchy.buttons.SetupHandlers(OnBuyArtikul, OnUpgradeArtikul, OnEquipArtikul, OnBuySkin, OnEquipSkin, OnGoToUpgrades);
            if (_isUpgrades)
            {
                _hierarchy.buttons.SetupUpgradeData(_currentShopData,
                    IsBought(),
                    false,
                    IsLock());
            }
            else
            {
                _hierarchy.buttons.SetupData(
                    _currentShopData,
                    IsBought(),
                    IsEquipped(),
                    IsLock(),
                    GetAmount());
            }

            InitSummaryParams();
            _hierarchy.descriptions.Setup(_currentShopData);
            
            Tutorial.TutorialController.ProcessEvent(
                _isUpgrades ? Tutorial.TutorialEventType.EnterShopUpgrade : Tutorial.TutorialEventType.EnterShopEquip);
        }

        private void InitSummaryParams()
        {
            // All three panels start hidden, so skins, a null selection and slot types in neither
            // set end with none shown; the early return also skips the layout update.
            _hierarchy.commonParams.gameObject.SetActive(false);
            _hierarchy.addParams.gameObject.SetActive(false);
            _hierarchy.iconParams.gameObject.SetActive(false);

            if (_currentShopData == null || _currentShopData.isSkin)
                return;

            ArtikulSlotType slotType = (ArtikulSlotType)_currentShopData.shopData.artikul.artikul_slot_type;
            if (_commonParamSlots.Contains(slotType))
            {
                _hierarchy.commonParams.gameObject.SetActive(true);
                _hierarchy.addParams.gameObject.SetActive(true);
                _hierarchy.iconParams.gameObject.SetActive(false);
                
                if (_isUpgrades)
                {
                    // In the upgrade view the comparison artikul is the first owned entry in the
                    // list, or null when the shown card isn't owned.
                    ShopItemData downgrade = _listContent.FirstOrDefault(data => { return IsBought(data); });
                    _hierarchy.commonParams.Setup(_currentShopData.shopData.artikul, (downgrade == null ? null : downgrade.shopData.artikul), _isUpgrades);
                }
                else
                {
                    ArtikulsEntries modifyArtikul;
                    // In the list view the comparison is the panel artikul of the same slot type,
                    // if there is one.
                    _mapUserPanelArtikuls.TryGetValue(_currentShopData.shopData.artikul.artikul_slot_type, out modifyArtikul);
                    _hierarchy.commonParams.Setup(_currentShopData.shopData.artikul, modifyArtikul, _isUpgrades);
                    Vector3 localPosition = _hierarchy.commonParams.transform.localPosition;
                    localPosition.y = (ShopHudTabs.maps[12].Contains(slotType) ? 100.0f : 0.0f);
                    _hierarchy.commonParams.transform.localPosition = localPosition;
                }

                _hierarchy.addParams.Setup(_currentShopData.shopData.artikul, _hierarchy.descriptions);
            }
            else if (_iconParamSlots.Contains(slotType))
            {
                _hierarchy.commonParams.gameObject.SetActive(false);
                _hierarchy.addParams.gameObject.SetActive(false);
                _hierarchy.iconParams.gameObject.SetActive(true);

                _hierarchy.iconParams.Setup(_currentShopData);
            }

            _hierarchy.allParamsLayout.UpdateLayout();
        }

        // Clearers
        private void ClearGrid()
        {
            // Detaching before Destroy removes the children from the grid at once, because Unity
            // destroys objects only at the end of the frame.
            List<Transform> list = _hierarchy.grid.GetChildList();
            foreach (Transform child in list)
            {
                child.parent = null;
                GameObject.Destroy(child.gameObject);
            }
        }

        private void ClearContent()
        {
            // Forgets the selection and the cell map. The common params panel is cleared in the
            // list view and refreshed in the upgrade view.
            _currentShopData = null;
            _items.Clear();

            if (!_isUpgrades)
                _hierarchy.commonParams.ClearParams();
            else
                _hierarchy.commonParams.UpdateParams();
        }

        private void ClearTrashContent()
        {
            // Removes grid children past the list length; for example, 5 children and 3 entries
            // remove children 3 and 4.
            List<Transform> list = _hierarchy.grid.GetChildList();
            List<Transform> toRemove = new List<Transform>();
            if (list.Count > _listContent.Count)
            {
                for (int i = _listContent.Count; i < list.Count; i++)
                {
                    toRemove.Add(list[i]);
                }
            }
            foreach (Transform child in toRemove)
            {
                _hierarchy.grid.RemoveChild(child);
                GameObject.Destroy(child.gameObject);
            }
        }

        private void UnloadContent()
        {
            // Drops the queued icon entries, so a later Load starts only the icons of the new
            // cells.
            _catalogLoader.Items.Clear();
        }

        private void ReselectCurrentUpgradeArtikul()
        {
            // After a slot update with an upgrade id set, this moves the selection to the first
            // owned entry of that artikul's upgrade list, so going back returns to the owned
            // level. It also ends the pending upgrade attempt.
            if (_reselectShopData == null && _selectUpgradeArtikulId > 0)
            {
                ArtikulsEntries artikul;
                GameEngineContentMap.Artikuls.TryGetValue(_selectUpgradeArtikulId, out artikul);
                List<ShopItemsEntries> downgrades = artikul.shopItem.GetUpgradeList(true, true);
                _reselectShopData = downgrades.FirstOrDefault(data => { return IsBought(data); });
                if (_reselectShopData != null)
                {
                    _selectArtikulId = _reselectShopData.artikulId;
                    _selectUpgradeArtikulId = _reselectShopData.artikulId;
                    _reselectShopData = null;
                }
                _isTryUpgrade = false;
            }
        }

        // Cachers
        private void CacheUserSlots()
        {
            // Rebuilds all four static lookups from the slot manager. Panel slots are read before
            // inventory slots, so panel artikuls reach the panel set and map.
            Log.Info(">>> ShopHudProject::CacheUserSlots");
            _userSlots.Clear();
            _userArtikuls.Clear();
            _userPanelArtikuls.Clear();
            _mapUserPanelArtikuls.Clear();

            SingletonManager.Get<SlotManager>(out _slotManager);
            // panel
            CacheUserSlotsForType('p');
            // inventory
            CacheUserSlotsForType('w');
        }

        private void CacheUserSlotsForType(char type)
        {
            // A missing slot list leaves the caches as they are.
            if (!_slotManager.slots.ContainsKey(type))
                return;

            List<SlotData> list = _slotManager.slots[type];
            foreach (var slotData in list)
            {
                if (slotData.IsEmpty)
                    continue;

                // The first sighting of an artikul registers it. Panel ('p') artikuls also go into
                // the panel set, and the first one per slot type becomes that type's panel
                // artikul.
                if (!_userArtikuls.Contains(slotData.artikul))
                {
                    _userArtikuls.Add(slotData.artikul);
                    _userSlots.Add(slotData.artikul, slotData);

                    if (type == 'p')
                    {
                        _userPanelArtikuls.Add(slotData.artikul);

                        ArtikulsEntries artikul;
                        if (GameEngineContentMap.Artikuls.TryGetValue(slotData.artikul, out artikul) && !_mapUserPanelArtikuls.ContainsKey(artikul.artikul_slot_type))
                        {
                            _mapUserPanelArtikuls.Add(artikul.artikul_slot_type, artikul);
                        }
                    }
                }
                else
                {
                    // A later slot holding the same artikul replaces the cached one only if it
                    // holds more; counts 2 then 5 keep the slot with 5. An artikul in both lists
                    // stays in the panel set even when its inventory slot replaces the cached
                    // slot.
                    SlotData existSlotData = _userSlots[slotData.artikul];
                    if (existSlotData.count < slotData.count)
                        _userSlots[slotData.artikul] = slotData;
                }
            }
        }

        // Handlers
        private void OnSelectTab(int shopType)
        {
            // Tab -1 selects the skins grid and sets type 0; any other value is the category to
            // list.
            _isSkins = (shopType == -1);
            _selectType = (shopType != -1 ? shopType : 0);
            SelectContent(activeTab: false);
        }

        private void OnShopItemCentered(ShopItemData shopData)
        {
            // Ignores recentering the same entry and any centering while the grid is being filled.
            // Otherwise it moves the decorations from the old cell to the new one and refreshes
            // the summary.
            if (_currentShopData != null && _currentShopData.Equals(shopData))
                return;

            if (_isBlockInitCenteredItem)
                return;
            
            ResetCenteredItem(_currentShopData);

            _currentShopData = shopData;
            InitCenteredItem(_currentShopData);
            InitSummary();
        }

        private void OnAnySlotUpdated(SlotData slotData)
        {
            // The cache is rebuilt before anything reads ownership, and statistics are checked
            // before the command flags are cleared because they tell which command caused the
            // update.
            CacheUserSlots();
            CheckSendStatistics(slotData.artikul);
            _isCommandProcessing = false;
            _isCommandBuyProcessing = false;
            _isCommandUpgradeProcessing = false;

            if (_currentShopData == null)
                return;

            // In the upgrade view the summary and card are not refreshed here; only the selection
            // may move to the owned level.
            if (!IsUpgrades)
            {
                InitSummary();
                InitCenteredItem(_currentShopData);
            }
            ReselectCurrentUpgradeArtikul();
        }

        /// <summary>
        /// Handles skin bought, skin updated and the server's set-skin reply. It sends kit
        /// statistics for a pending shop command, accepts commands again and refreshes the summary
        /// and the centered cell.
        /// </summary>
        private void OnSkinBought()
        {
            CheckSendStatistics(0);
            _isCommandProcessing = false;
            _isCommandBuyProcessing = false;
            _isCommandUpgradeProcessing = false;

            if (_currentShopData == null)
                return;

            InitSummary();
            InitCenteredItem(_currentShopData);
        }

        /// <summary>
        /// Enters the upgrade view for artikulId and remembers it as the artikul to return to.
        /// </summary>
        private void OnGoToUpgrades(int artikulId)
        {
            Log.Info(">>> ShopHudProject::OnGoToUpgrades > artikul_id: {0}", artikulId);
            _isUpgrades = true;
            _selectArtikulId = artikulId;
            _selectUpgradeArtikulId = artikulId;
            _reselectShopData = null;

            BackFromUpgradeProcessing = false;
            SelectContent();

            Tutorial.TutorialController.ProcessEvent(Tutorial.TutorialEventType.EnterShopUpgrade);
        }

        private void OnGoBackFromUpgrades()
        {
            // Ignored while an upgrade request is pending. Otherwise it returns to the list
            // centered on the artikul the upgrade view was for, selecting its tab so the list is
            // rebuilt.
            if (_backLock)
                return;

            BackFromUpgradeProcessing = true;
            _isTryUpgrade = false;
            _isUpgrades = false;
            _selectArtikulId = _selectUpgradeArtikulId;
            _selectUpgradeArtikulId = 0;
            Log.Info(">>> ShopHudProject::OnGoBackFromUpgrades > _selectArtikulId: {0}", _selectArtikulId);
            _reselectShopData = null;

            SelectContent(activeTab: true);
        }

        private void OnHudStateChanged()
        {
            // Entering the shop state resubscribes, re-caches, rebuilds with tab selection and
            // hides the lobby character. Any other state unsubscribes and clears the content, and
            // the character is shown again only if the shop had been open.
            if (EnumUtils.Contains(hudStateSwitcher.SelectedType, ShopVisibilityType))
            {
                _isOpened = true;
                Subscribe();
                CacheUserSlots();
                SelectContent(activeTab: true);
                SetVisibleLobbyPers(false);
            }
            else
            {
                Unsubscribe();
                UnloadContent();
                ClearContent();

                if (_isOpened)
                {
                    _isOpened = false;
                    SetVisibleLobbyPers(true);
                }
            }
        }

        /// <summary>
        /// Selects the artikul and raises OnBuy, telling it whether a swap is needed; on success
        /// the lobby actor shows the item. The buy flag stays set until a slot update or rebuild
        /// clears it.
        /// </summary>
        private void OnBuyArtikul(ShopItemsEntries shopItem)
        {
            if (_isCommandBuyProcessing)
                return;

            Log.Info(">>> ShopHudProject::OnBuyArtikul > artikul_id: {0}", shopItem.artikulId);
            _selectArtikulId = shopItem.artikulId;
            _isCommandBuyProcessing = true;

            bool result = OnBuy(shopItem, IsNeedSwap(shopItem));
            if (result)
            {
                OnActorEquipItem();
            }
        }
        
        /// <summary>
        /// Returns false while an upgrade is pending. It clears the buttons, listens for the
        /// server's upgrade reply and locks back navigation; a two-second timer drops the listener
        /// and the lock if no reply arrives. On success it animates the single upgrade card and
        /// rebuilds it when the counter animation finishes.
        /// </summary>
        private bool OnUpgradeArtikul(ShopItemsEntries shopItem)
        {
            if (_isCommandUpgradeProcessing)
                return false;

            _isCommandUpgradeProcessing = true;
            _hierarchy.buttons.ClearButtons();
            Tutorial.TutorialController.ProcessEvent(Tutorial.TutorialEventType.ShopPushUpgradeButton);
            Log.Info(">>> ShopHudProject::OnUpgradeArtikul > artikul_id: {0}", shopItem.artikulId);

            _shopOnline.UpgradeArticulReceived += HandleUpgradeArtikulReceived;
            _backLockTimer = new UnityTimer(2.0f, true);
            _backLockTimer.Completeted += () =>
            {
                _shopOnline.UpgradeArticulReceived -= HandleUpgradeArtikulReceived;
                _backLock = false;
            };

            // _selectArtikulId becomes the artikul being upgraded to, which ReInitUpgradeContent
            // then reads.
            _isTryUpgrade = true;
            _selectArtikulId = shopItem.artikulId;
            _backLock = true;

            if (OnUpgrade(shopItem))
            {
                lastItem.GetComponent<ShopHudItemAnimatedUpgrade>().StartAnimation();
                lastItem.powerValueForUpgrade.OnAimationCompleted += ReInitUpgradeContent;
                OnActorEquipItem();
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Goes through the SelectArtikulId setter, so the slot, tab and upgrade mode are
        /// recomputed before OnEquip is raised.
        /// </summary>
        private void OnEquipArtikul(int artikulId)
        {
            if (_isCommandProcessing)
                return;
            
            Log.Info(">>> ShopHudProject::OnEquipArtikul > artikul_id: {0}", artikulId);
            _isCommandProcessing = true;
            SelectArtikulId = artikulId;

            if (OnEquip(artikulId))
            {
                OnActorEquipItem();
            }
        }

        /// <summary>
        /// The result arrives through OnSkinBought, which clears the flag.
        /// </summary>
        private void OnBuySkin(int skinId)
        {
            if (_isCommandProcessing)
                return;

            _isCommandProcessing = true;
            _playerSkinManager.TryBuySkin(skinId);
        }

        private void OnEquipSkin(int skinId)
        {
            if (_isCommandProcessing)
                return;

            _isCommandProcessing = true;
            // The skin is set on the local model before the server request is sent.
            _myPlayerManager.model.SkinId = skinId;
            // The shop is refreshed when the server has the chosen skin.
            _shopOnline.SkinUpdated += HandleSkinUpdated;
            _shopOnline.SendSetSkin(skinId);
        }

        private void OnActorHolderCreated(ActorHolder holder)
        {
            _actorHolder = holder;
        }

        /// <summary>
        /// Shows the selection on the lobby actor. Weapon slots set the selected artikul, the skin
        /// slot sets the skin, and other slots leave the model as it is. The flaunt and the swap
        /// sound play in each case. This needs OnActorHolderCreated to have run first.
        /// </summary>
        private void OnActorEquipItem()
        {
            switch (_selectSlot)
            {
                case ArtikulSlotType.AUTOMATIC:
                case ArtikulSlotType.SNIPER:
                case ArtikulSlotType.MELEE:
                case ArtikulSlotType.ROCKET_LAUNCHER:
                case ArtikulSlotType.PISTOL:
                case ArtikulSlotType.SHOTGUN:
                    if (_actorHolder.PlaymateEntity.Model.SelectedArtikul != _selectArtikulId)
                        _actorHolder.PlaymateEntity.Model.SelectedArtikul = _selectArtikulId;
                    break;
                case ArtikulSlotType.SKIN:
                    Log.Info("[ShopHudProject::OnActorEquipItem] (Skin picture) Equip skin with id: " + _selectSkinId);
                    if (_actorHolder.PlaymateEntity.Model.SkinId != _selectSkinId)
                        _actorHolder.PlaymateEntity.Model.SkinId = _selectSkinId;
                    break;
            }
            _actorHolder.SetFlaunt();
            SoundProvider.PlaySingleSound2D(WEAPON_SWAP);
        }

        private void OnClose()
        {
            Log.Info("[ShopHudProject] Close");
            SoundProvider.PlayGroupSound2D(SoundGroup.BackButton, 1.0f);
            // A directly opened upgrade view is closed rather than left for the list.
            if (_instantUpgrade)
            {
                _selectUpgradeArtikulId = 0;
                _instantUpgrade = false;
            }
            
            // An upgrade view entered from the list returns to the list.
            if (_selectUpgradeArtikulId > 0)
            {
                OnGoBackFromUpgrades();
                return;
            }

            if (_fromInventory)
            {
                hudStateSwitcher.Switch(InventoryVisibilityType);
                _fromInventory = false;
                SoundProvider.PlayGroupSound2D(SoundGroup.ButtonInventory, 1.0f);
                return;
            }

            hudStateSwitcher.Switch(LobbyVisibilityType);
        }

        private void OnOpenBank()
        {
            Game.Banking.BankController.ShowBankWith(BankInappType.GOLD);
        }

        private void OnOpenChest()
        {
            EvriNex.Chests.ChestsManager chestsManager;
            if (SingletonManager.TryGet(out chestsManager))
                chestsManager.ToggleChestsWindow();
        }

        /// <summary>
        /// The first grid reposition after a fill unblocks centering.
        /// </summary>
        private void OnRepositionGrid()
        {
            _isBlockInitCenteredItem = false;
        }

        /// <summary>
        /// Outside the upgrade view this mood event is ignored.
        /// </summary>
        private void OnMoodForNextUpgrade(bool afterLevelUp)
        {
            if (!IsUpgrades)
                return;

            _needToSpringNext = true;
        }

        // Handlers

        private void HandleSkinUpdated(RemoteMessageEventArgs args)
        {
            // A one-shot handler: it unsubscribes itself before refreshing.
            _shopOnline.SkinUpdated -= HandleSkinUpdated;
            OnSkinBought();
        }

        private void HandleUpgradeArtikulReceived(RemoteMessageEventArgs args)
        {
            // The reply to the upgrade request unlocks back navigation and stops the fallback
            // timer so it can't fire later.
            _shopOnline.UpgradeArticulReceived -= HandleUpgradeArtikulReceived;
            _backLock = false;
            if (_backLockTimer != null)
            {
                _backLockTimer.Stop();
                _backLockTimer = null;
            }
        }

        // Common things:
        private bool IsBought(ShopItemsEntries data)
        {
            // Owned means present in the slots with at least a full stack. Example: stack_size 10
            // with count 4 is not bought, while stack_size 1 with count 1 is.
            if (_userSlots.ContainsKey(data.artikulId))
            {
                SlotData userData = _userSlots[data.artikulId];
                if (userData.count < data.artikul.stack_size)
                    return false;
            }

            return _userArtikuls.Contains(data.artikulId);
        }

        /// <summary>
        /// Looks in the regular skins first, then in the gotcha skins; an unknown id counts as not
        /// bought.
        /// </summary>
        private bool IsBoughtSkin(ShopItemData data)
        {
            if (!data.isSkin)
                return false;

            SkinEntryView skinEntry = _playerSkinManager.GetSkinEntry(data.skinData.id);
            if (skinEntry == null)
            {
                skinEntry = _playerSkinManager.GetGotchaSkinEntry(data.skinData.id);
            }
            return (skinEntry != null ? skinEntry.isBought : false);
        }

        /// <summary>
        /// Defaults to the centered entry, and its skin data picks the skin check or the artikul
        /// check.
        /// </summary>
        private bool IsBought(ShopItemData data = null)
        {
            data = data ?? _currentShopData;
            
            if (data.skinData != null)
            {
                return IsBoughtSkin(data);
            }

            return IsBought(data.shopData);
        }

        private bool IsEquipped(ShopItemsEntries data)
        {
            return _userPanelArtikuls.Contains(data.artikulId);
        }
        
        /// <summary>
        /// A skin is equipped when it is the player's current skin; block slots never count as
        /// equipped.
        /// </summary>
        private bool IsEquipped(ShopItemData data = null)
        {
            data = data ?? _currentShopData;

            if (data.skinData != null)
            {
                return _myPlayerManager.model.SkinId == data.skinData.id;
            }

            if (_noEquipSlots.Contains((ArtikulSlotType)data.shopData.artikul.artikul_slot_type))
                return false;

            return IsEquipped(data.shopData);
        }

        /// <summary>
        /// Locked while the player's level is below the item's required level.
        /// </summary>
        private bool IsLock(ShopItemsEntries data)
        {
            return _myPlayerManager.model.level < data.requiredLevel;
        }

        private bool IsLock(ShopItemData data = null)
        {
            data = data ?? _currentShopData;
            
            if (_currentShopData.skinData != null)
            {
                return false;
            }

            return IsLock(data.shopData);
        }

        /// <summary>
        /// An item stays on sale only while no step of its upgrade list is owned.
        /// </summary>
        private bool IsValidByUpgrades(ShopItemsEntries data)
        {
            return !IsBoughtAnyUpgrade(data);
        }

        /// <summary>
        /// True for a chain's first step, or for a later step the player owns.
        /// </summary>
        private bool IsValidByDowngrades(ShopItemsEntries data)
        {
            return (data.downgrade == null || (data.downgrade != null && _userArtikuls.Contains(data.artikulId)));
        }

        private bool IsBoughtAnyUpgrade(ShopItemsEntries data = null)
        {
            data = data ?? _currentShopData.shopData;

            List<ShopItemsEntries> allUpgrades = data.GetUpgradeList(false, true);
            foreach (var item in allUpgrades)
            {
                if (IsBought(item))
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Skins and the slot types in _noPowerSlots show no power.
        /// </summary>
        private bool IsShowPower(ShopItemData data)
        {
            return !(data.isSkin || _noPowerSlots.Contains((ArtikulSlotType)data.shopData.artikul.artikul_slot_type));
        }

        /// <summary>
        /// Armor that is already owned in an inventory ('w') slot is bought without a swap; every
        /// other purchase asks for one.
        /// </summary>
        private bool IsNeedSwap(ShopItemsEntries data)
        {
            if (_userSlots.ContainsKey(data.artikulId) && data.artikul.type_id == ARMOR_TYPE_ID)
            {
                SlotData userData = _userSlots[data.artikulId];
                if (userData.slotType == 'w')
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A skin counts as one; an artikul gives its cached slot count, or 0.
        /// </summary>
        private int GetAmount(ShopItemData data = null)
        {
            data = data ?? _currentShopData;

            if (data.skinData != null)
                return 1;

            SlotData userSlotData = null;
            if (_userSlots.TryGetValue(data.shopData.artikulId, out userSlotData))
            {
                return (int)userSlotData.count;
            }
            return 0;
        }

        // Logic works
        private bool EquipArtikul(int artikulId)
        {
            // Moves an owned artikul into the panel by swapping slot contents. The target is the
            // slot of the panel artikul with the same slot type if one exists, or else the first
            // free slot the slot manager offers. It returns false, with a numbered log, when the
            // artikul is already in the panel, not owned, empty, unknown or the same as the
            // current one, or when no target slot is found.
            if (_userPanelArtikuls.Contains(artikulId))
            {
                Log.Info("ShopHudProject::EquipArtikul >>> 1. can't equip artikul: {0}", artikulId);
                return false;
            }
                
            SlotData artikulSlotData = null;
            if (!_userSlots.TryGetValue(artikulId, out artikulSlotData))
            {
                Log.Info("ShopHudProject::EquipArtikul >>> 2. can't equip artikul: {0}", artikulId);
                return false;
            }

            if (artikulSlotData.IsEmpty || artikulSlotData.count == 0)
            {
                Log.Info("ShopHudProject::EquipArtikul >>> 3. can't equip artikul: {0}", artikulId);
                return false;
            }
            
            ArtikulsEntries equipedArtikul;
            if (!GameEngineContentMap.Artikuls.TryGetValue(artikulId, out equipedArtikul))
            {
                Log.Info("ShopHudProject::EquipArtikul >>> 4. can't equip artikul: {0}", artikulId);
                return false;
            }

            SlotData targetSlotData = null;

            ArtikulsEntries replacedArtikul;
            // Replacing an equipped artikul of the same slot type needs that artikul's cached slot
            // as the swap target.
            if (_mapUserPanelArtikuls.TryGetValue(equipedArtikul.artikul_slot_type, out replacedArtikul))
            {
                if (equipedArtikul.id == replacedArtikul.id)
                {
                    Log.Info("ShopHudProject::EquipArtikul >>> 5. can't equip artikul: {0}", artikulId);
                    return false;
                }
                
                if (!_userSlots.TryGetValue(replacedArtikul.id, out targetSlotData))
                {
                    Log.Info("ShopHudProject::EquipArtikul >>> 6. can't equip artikul: {0}", artikulId);
                    return false;
                }
            }

            if (targetSlotData == null)
            {
                bool result = _slotManager.GetFirstAvailableSlot((ushort)artikulId, (int)artikulSlotData.count, artikulSlotData.isTemp, out targetSlotData);
                if (!result)
                {
                    Log.Info("ShopHudProject::EquipArtikul >>> 7. can't equip artikul: {0}", artikulId);
                    return false;
                }
            }

            _slotManager.SwapSlotsContents(artikulSlotData, targetSlotData);

            InitCenteredItem(_currentShopData);
            return true;
        }

        /// <summary>
        /// Hides or shows the lobby player model and the left side grid together.
        /// </summary>
        private void SetVisibleLobbyPers(bool isVisible)
        {
            _myPlayerManager.model.visibility.ByGameLogic = isVisible;
            SingletonManager.Get<NguiManager>().UiRoot.LeftSideGrid.gameObject.SetActive(isVisible);
        }
        
        private void TrySpringToNextItem()
        {
            // Moves the spring one step when a mood event asked for it and the centered artikul
            // has upgrades. The request is consumed either way, except when there is no centered
            // artikul or it is a skin.
            if (!_needToSpringNext || _currentShopData == null || _currentShopData.isSkin)
                return;

            List<ShopItemsEntries> list = _currentShopData.shopData.GetUpgradeList(true, true);
            if (list != null && list.Count > 0)
            {
                _hierarchy.spring.Next();
            }
            _needToSpringNext = false;
        }

        private void UpdateScrollPosition()
        {
            // Lays out the grid, scroll, button bar and clip region per view. Skins lower the grid
            // by 100 and use a clip height of 700, the upgrade view raises the scroll by 100, and
            // the list view resets all of them with a clip height of 600. Values a view doesn't
            // set keep what they had.
            Vector3 grid = _hierarchy.grid.transform.localPosition;
            Vector3 scroll = _hierarchy.scroll.transform.localPosition;
            Vector3 buttons = _hierarchy.buttons.transform.parent.localPosition;
            Vector4 baseClipRegion = _hierarchy.scroll.panel.baseClipRegion;

            if (_isSkins)
            {
                grid.y = -100.0f;
                baseClipRegion.w = 700;
            }
            else if (_isUpgrades)
            {
                scroll.y = 100.0f;
            }
            else
            {
                grid.y = 0.0f;
                scroll.y = 0.0f;
                buttons.y = -410.0f;
                baseClipRegion.w = 600;
            }

            _hierarchy.grid.transform.localPosition = grid;
            _hierarchy.scroll.transform.localPosition = scroll;
            _hierarchy.buttons.transform.parent.localPosition = buttons;
            _hierarchy.scroll.panel.baseClipRegion = baseClipRegion;
            _hierarchy.grid.cellWidth = (!_isSkins ? CELL_WIDTH : CELL_WIDTH_SKIN);
        }

        private void CheckSendStatistics(int artikulId)
        {
            // Sends statistics only for updates that follow a shop command: a kit change event for
            // kits 1 to 3 for any command, then a buy or upgrade event chosen by the artikul's
            // slot type. Other kits and slot types send nothing.
            if (_isCommandProcessing || _isCommandBuyProcessing || _isCommandUpgradeProcessing)
            {
                if (_myPlayerManager.model.CurrentSlotsKit == 1)
                    StatisticsManager.TrySendEvent(StatisticsManager.UserStat.Kit1Change);
                else if (_myPlayerManager.model.CurrentSlotsKit == 2)
                    StatisticsManager.TrySendEvent(StatisticsManager.UserStat.Kit2Change);
                else if (_myPlayerManager.model.CurrentSlotsKit == 3)
                    StatisticsManager.TrySendEvent(StatisticsManager.UserStat.Kit3Change);
            }

            ArtikulsEntries artikul;
            if (_isCommandBuyProcessing && GameEngineContentMap.Artikuls.TryGetValue(artikulId, out artikul))
            {
                ArtikulSlotType artikulType = (ArtikulSlotType)artikul.artikul_slot_type;
                switch (artikulType)
                {
                    case ArtikulSlotType.AUTOMATIC:
                    case ArtikulSlotType.SNIPER:
                    case ArtikulSlotType.MELEE:
                    case ArtikulSlotType.MACHINE_GUN:
                    case ArtikulSlotType.ROCKET_LAUNCHER:
                    case ArtikulSlotType.PISTOL:
                    case ArtikulSlotType.SHOTGUN:
                        StatisticsManager.TrySendEvent(StatisticsManager.UserStat.BuyWeapon);
                        break;

                    case ArtikulSlotType.GRENADE:
                        StatisticsManager.TrySendEvent(StatisticsManager.UserStat.BuyGrenade);
                        break;

                    case ArtikulSlotType.AID_KIT:
                        StatisticsManager.TrySendEvent(StatisticsManager.UserStat.BuyAidKit);
                        break;
				
                    case ArtikulSlotType.ARMOR:
                        StatisticsManager.TrySendEvent(StatisticsManager.UserStat.BuyArmor);
                        break;
				
                    case ArtikulSlotType.AMULET:
                        StatisticsManager.TrySendEvent(StatisticsManager.UserStat.BuyAmulet);
                        break;
                }
            }

            // Upgrade statistics cover the weapon slot types and armor only.
            if (_isCommandUpgradeProcessing && GameEngineContentMap.Artikuls.TryGetValue(artikulId, out artikul))
            {
                switch ((ArtikulSlotType)artikul.artikul_slot_type)
                {
                    case ArtikulSlotType.AUTOMATIC:
                    case ArtikulSlotType.SNIPER:
                    case ArtikulSlotType.MELEE:
                    case ArtikulSlotType.MACHINE_GUN:
                    case ArtikulSlotType.ROCKET_LAUNCHER:
                    case ArtikulSlotType.PISTOL:
                    case ArtikulSlotType.SHOTGUN:
                        StatisticsManager.TrySendEvent(StatisticsManager.UserStat.UpgradeWeapon);
                        break;
				
                    case ArtikulSlotType.ARMOR:
                        StatisticsManager.TrySendEvent(StatisticsManager.UserStat.UpgradeArmor);
                        break;
                }
            }
        }
    }
}
