/*
 * Runs the lobby gotcha screen: a wrapping scroll of the prizes the current bonus can give, an
 * open button that is free once the timer reaches zero and otherwise costs money, and the
 * spin-and-unpack sequence when a prize arrives. When the HUD switcher selects this HUD, the
 * scroll is rebuilt and the controller's data and open events are subscribed; switching away
 * unsubscribes. Data updates refill the prize list only when the bonus id changes, then refresh
 * the timer and price. Opening sets two locks that block closing, banking, reopening and data
 * refresh until the won prize's viewer is closed. Closing it requests fresh data and returns the
 * model to its lobby idle animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Content;
using SolleTo.Sounds;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.Windows;
using Game.Banking;
using Game.Stocks;
using UnityEngine;
namespace Game.Gui
{
    /// <summary>
    /// Holds the prefab's widget references for the HUD. No code shown here assigns them; the HUD
    /// only reads them.
    /// </summary>
    public sealed class LobbyGotchaHudHierarchy : MonoBehaviour
    {
        public MoneyWidget moneyWidget;
        public BackButtonWidget backButtonWidget;
        public UIButton openGotcha;
        public UIButton openGotchaInfo;
        public UIWidget openGotchaInfoContainer;
        public UILobbyGotchaItem itemTemplate;
        public LoopScroll loopScroll;
        public WrapScroll wrapScroll;
        public UILobbyGotchaBonusItem bonusItemViewer;
        public BonusUnpackController bonusController;
        public UIWidget timerWidget;
        public UILabel timerText;
        public UILabel timerCompleteText;
        public UIWidget openButtonFree;
        public UIWidget openButtonBuy;
        public UILabel openButtonBuyValue;
        public UISprite openButtonBuyType;
    }

    public sealed class LobbyGotchaHud : HeadUpDisplay
    {
        /// <summary>
        /// An artikul in one of these slots is hidden once the player has any level of it equipped,
        /// and it is never used as filler when the scroll is padded.
        /// </summary>
        private readonly HashSet<ArtikulSlotType> nonConsumableSlots = new HashSet<ArtikulSlotType>
        {
            ArtikulSlotType.AUTOMATIC,
            ArtikulSlotType.SNIPER,
            ArtikulSlotType.MELEE,
            ArtikulSlotType.ARMOR,
            ArtikulSlotType.RING,
            ArtikulSlotType.AMULET,
            ArtikulSlotType.MACHINE_GUN,
            ArtikulSlotType.ROCKET_LAUNCHER,
            ArtikulSlotType.PISTOL,
            ArtikulSlotType.SHOTGUN
        };

        /// <summary>
        /// Artikul ids found in the 'w' and 'p' slots, rebuilt by CacheUserSlots before each fill.
        /// Because the set is static, every instance shares it.
        /// </summary>
        private static readonly HashSet<int> _userArtikuls = new HashSet<int>();

        private LobbyGotchaHudHierarchy _root;
        private MyPlayerManager _myPlayerManager;
        private EvriNex.Managers.SlotManager _slotManager;
        private EvriNex.Managers.PlayerSkinsManager _playerSkinManager;
        private LobbyGotchaController _gotchaController;

        private CatalogLoader<CatalogLobbyGotchaItem> _catalogLoader;
        private GotchaInfoWindow _infoWidnow;

        private bool _isVisible;
        private bool _openSoundFlag;

        /// <summary>
        /// All prizes of the current bonus, with nested bonuses flattened. _validGotchaBonusItems
        /// is the filtered and padded list, and its indices match the scroll items.
        /// </summary>
        private List<BonusItem> _gotchaBonusItems;
        private List<BonusItem> _validGotchaBonusItems;
        private int _currentBonusId;

        /// <summary>
        /// Both locks are set when an open starts and cleared when the prize viewer closes. While
        /// set, closing the HUD and applying data updates are ignored.
        /// </summary>
        private bool _lockGotchaOpen;
        private bool _lockGotchaDataUpdate;
        private BonusItem _receiveBonusItem;

        /// <summary>
        /// Cached by UpdateUI and read by the click handlers, so the price check uses the last data
        /// that was received.
        /// </summary>
        private int _gotchaMoney;
        private int _gotchaMoneyType;
        private int _gotchaTimeLeftAvailable;

        /// <summary>
        /// Builds the UI at once, but managers arrive only through Resubscribe, and controller
        /// events are hooked only when the HUD becomes visible.
        /// </summary>
        public LobbyGotchaHud()
        {
            _gotchaBonusItems = new List<BonusItem>();
            _validGotchaBonusItems = new List<BonusItem>();

            InitUI();

            hudStateSwitcher.Changed += OnHudSwitched;
        }

        public override void Resubscribe()
        {
            SingletonManager.Get(out _myPlayerManager);
            SingletonManager.Get(out _slotManager);
            SingletonManager.Get(out _playerSkinManager);
            SingletonManager.Get(out _gotchaController);
        }

        public override void Dispose()
        {
            hudStateSwitcher.Changed -= OnHudSwitched;
            UnSubscribe();
            ReleaseUI();
        }

        private void InitUI()
        {
            // The template stays inactive because FillGotchaScroll clones it for each prize.
            _root = prefabsManager.InstantiateIn<LobbyGotchaHudHierarchy>("UILobbyGotchaHud", nguiManager.UiRoot.transform);
            _root.itemTemplate.gameObject.SetActive(false);
            _root.timerWidget.gameObject.SetActive(false);

            _root.bonusItemViewer.IsView = true;

            _catalogLoader = new CatalogLoader<CatalogLobbyGotchaItem>(MaterialCatalogTexturePriority.LobbyGotchaHudCatalog);

            _infoWidnow = new GotchaInfoWindow(_root.openGotchaInfoContainer);

            // The info button is shown only in iOS builds or the editor.
            _root.openGotchaInfo.gameObject.SetActive(CompileConstants.IOS || CompileConstants.EDITOR);

            // Registering the root lets the switcher show and hide this hierarchy together with
            // the HUD type.
            hudStateSwitcher.Register(HudTypes.LobbyGotchaHud, _root);

            ButtonSet.Up(_root.moneyWidget.BankButton, OnOpenBank, ButtonSetGroup.HudButtons);
            ButtonSet.Up(_root.moneyWidget.moneyButton, OnOpenBank, ButtonSetGroup.HudButtons);
            ButtonSet.Up(_root.openGotcha, OnClickOpenGotcha, ButtonSetGroup.HudButtons);
            ButtonSet.Up(_root.openGotchaInfo, OnClickOpenGotchaInfo, ButtonSetGroup.HudButtons);
        }

        private void ReleaseUI()
        {
            UnityEngine.Object.Destroy(_root.gameObject);
        }

        private void Subscribe()
        {
            _root.backButtonWidget.OnBackButton += OnCloseGotchaHud;

            _gotchaController.OnGotchaDataUpdate += OnGotchaDataUpdate;
            _gotchaController.OnBonusGotchaOpen += OnBonusGotchaOpen;
        }

        private void UnSubscribe()
        {
            _root.backButtonWidget.OnBackButton -= OnCloseGotchaHud;

            _gotchaController.OnGotchaDataUpdate -= OnGotchaDataUpdate;
            _gotchaController.OnBonusGotchaOpen -= OnBonusGotchaOpen;
        }

        /// <summary>
        /// isFree is true when timeLeftAvailable &lt;= 0. For example, 0 gives the yellow free
        /// button and no timer, while 90 gives the blue buy button with the price, currency icon
        /// and a countdown.
        /// </summary>
        public void UpdateUI(GotchaEntries gotchaData, int timeLeftAvailable)
        {
            _gotchaMoney = gotchaData.money_cnt;
            _gotchaMoneyType = gotchaData.money_type;
            _gotchaTimeLeftAvailable = timeLeftAvailable;

            var isFree = timeLeftAvailable <= 0;

            _root.timerCompleteText.gameObject.SetActive(false);
            // When the timer widget is about to turn on from hidden, its anchors are refreshed
            // 0.15 s later, after it has become active.
            if (!isFree && !_root.timerWidget.gameObject.activeSelf)
            {
                new UnityTimer(0.15F, true).Completeted += () => { _root.timerWidget.UpdateAnchors(); };
            }

            _root.timerWidget.gameObject.SetActive(!isFree);

            _root.openButtonBuy.gameObject.SetActive(!isFree);
            _root.openButtonFree.gameObject.SetActive(isFree);
            _root.openGotcha.GetComponent<UISprite>().spriteName = !isFree ? "button_blue" : "button_yellow";

            if (!isFree)
            {
                _root.timerText.text = timeLeftAvailable.ToTimerCounter();

                _root.openButtonBuyValue.text = gotchaData.money_cnt.ToString();

                // money_type 2 shows icon_bucks; any other value shows icon_gold.
                _root.openButtonBuyType.spriteName = gotchaData.money_type != 2 ? "icon_gold" : "icon_bucks";
            }
        }

        /// <summary>
        /// On show, the locks are reset and the scroll is rebuilt before events are subscribed. On
        /// hide, the unsubscribe runs only if this HUD was visible, so switching between other HUDs
        /// does not remove handlers twice.
        /// </summary>
        private void OnHudSwitched()
        {
            if (hudStateSwitcher.SelectedType.Contains(HudTypes.LobbyGotchaHud))
            {
                _isVisible = true;
                _lockGotchaOpen = false;
                _lockGotchaDataUpdate = false;
                Update();
                Subscribe();

                _root.openGotcha.gameObject.SetActive(true);
                _myPlayerManager.model.visibility.ByGameLogic = false;

                // The opening sound plays only once until OnCloseGotchaHud clears the flag, so
                // repeated switch notifications while open stay silent.
                if (!_openSoundFlag)
                {
                    SoundProvider.PlayGroupSound2D(2, 1);
                    _openSoundFlag = true;
                }
            }
            else
            {
                // Pending icon loads are dropped because the scroll is rebuilt on the next show.
                _catalogLoader.Items.Clear();

                if (_isVisible)
                {
                    UnSubscribe();
                }

                _isVisible = false;
            }
        }

        private void OnCloseGotchaHud()
        {
            // The back button does nothing while an open or its result display is in progress.
            if (_lockGotchaOpen || _lockGotchaDataUpdate)
            {
                return;
            }


            SoundProvider.PlayGroupSound2D(1, 1);
            SoundProvider.PlayGroupSound2D(3, 1);

            _openSoundFlag = false;

            hudStateSwitcher.Switch(HudTypes.LobbyMenuButtonsHud);
        }

        private void OnOpenBank()
        {
            if (_lockGotchaOpen)
            {
                return;
            }

            BankController.ShowBankWith(_gotchaMoneyType);
        }

        private void OnClickOpenGotcha()
        {
            if (_lockGotchaOpen)
            {
                return;
            }

            // A paid open (timer still running) without enough money sends the player to the bank
            // instead of opening.
            if (_gotchaTimeLeftAvailable > 0 && !_myPlayerManager.IsEnoughMoney(_gotchaMoneyType, _gotchaMoney))
            {
                BankController.ShowBankWith(_gotchaMoneyType);
                return;
            }

            if (_root != null && _root.bonusItemViewer != null)
            {
                _root.bonusItemViewer.OnClose();
            }

            // The locks are set before the request so that a data update arriving during the spin
            // cannot rebuild the scroll under the running animation.
            _lockGotchaOpen = true;
            _lockGotchaDataUpdate = true;

            // The money widget switches to manual updates. For a paid open it shows the balance
            // with the price already taken, ahead of the server; a free open skips that update.
            _root.moneyWidget.isManualUpdate = true;
            if (_gotchaTimeLeftAvailable > 0 && _myPlayerManager.IsEnoughMoney(_gotchaMoneyType, _gotchaMoney))
            {
                _root.moneyWidget.UpdateUIForGotcha(_gotchaMoneyType, _gotchaMoney);
            }

            _gotchaController.SendGotchaOpen();

            // The open button stays hidden until OnUIGotchaItemClose shows it again.
            _root.openGotcha.gameObject.SetActive(false);
            _gotchaController.PlayModelAnimation("Idle");
        }

        private void OnClickOpenGotchaInfo()
        {
            _infoWidnow.Show(_currentBonusId);
        }

        /// <summary>
        /// Runs when the scroll stops on the won prize, unless the HUD was left during the spin. It
        /// unpacks the prize and hooks the close callback of the first UI item of the received
        /// type, which is what releases the locks.
        /// </summary>
        private void OnWrapScrollComplete()
        {
            if (!_isVisible)
            {
                return;
            }

            _gotchaController.PlayModelAnimation("Open");
            _root.bonusController.Unpack();

            if (_receiveBonusItem != null)
            {
                var uiBonusItems = _root.bonusController.GetUIBonusItem(_receiveBonusItem.bonusItemType);
                var bonusItem = uiBonusItems[0] as UILobbyGotchaBonusItem;
                bonusItem.OnCloseItem = OnUIGotchaItemClose;
            }
        }
        /// <summary>
        /// isView true means the viewer was closed after browsing rather than after a win, so
        /// nothing is released. The locks are cleared even if the HUD is hidden; the rest runs only
        /// while it is visible.
        /// </summary>
        private void OnUIGotchaItemClose(bool isView)
        {
            if (isView)
            {
                return;
            }

            _lockGotchaOpen = false;
            _lockGotchaDataUpdate = false;
            if (!_isVisible)
            {
                return;
            }

            // Slots are cached again so that a permanent item just won drops out when the data
            // update refills the scroll.
            CacheUserSlots();
            _gotchaController.UpdateGotchaData();
            _root.wrapScroll.SetCanDraggable(true);

            _root.openGotcha.gameObject.SetActive(true);

            _gotchaController.PlayModelAnimation("Close");

            _root.moneyWidget.isManualUpdate = false;
            _root.moneyWidget.UpdateWidget();

            // After 2 s the model moves to Idle_Lobby only if it is still on Close, so an
            // animation started in the meantime is not overridden.
            new UnityTimer(2F, true).Completeted += () => 
            {
                if (_gotchaController.ModelAnimation() == "Close")
                {
                    _gotchaController.PlayModelAnimation("Idle_Lobby");
                }
            };
        }

        /// <summary>
        /// Passed as a delegate to each scroll item so the items read the live lock state rather
        /// than a copy.
        /// </summary>
        private bool IsLockGotchaOpen()
        {
            return _lockGotchaOpen;
        }

        /// <summary>
        /// Collects every bonus-item row with this bonus_id, flattens nested bonuses, then rebuilds
        /// the scroll.
        /// </summary>
        private void FillGotchaBonus(int bonusId)
        {
            _gotchaBonusItems.Clear();

            var bonusItemsByBonuses = GameEngineContentMap.BonusItems.Values.Where(data => data.bonus_id == bonusId).ToList();
            foreach (var bonusItemData in bonusItemsByBonuses)
            {
                FillGotchaBonusItem(bonusItemData);
            }

            FillGotchaScroll();
        }

        /// <summary>
        /// Keeps the prizes that pass ValidateBonusItem, then pads a list of 1 to 9 entries up to
        /// 10 by cycling through repeatable entries (not a permanent slot, not a skin). With 7
        /// valid entries of which A, B and C are repeatable, addCount is 3 and A, B, C are
        /// appended. With 8 valid and only A repeatable, A is added twice.
        /// </summary>
        private void FillValidGotchaBonus()
        {
            _validGotchaBonusItems.Clear();

            foreach (var bonusItem in _gotchaBonusItems)
            {
                var isValid = ValidateBonusItem(bonusItem);
                if (isValid)
                {
                    _validGotchaBonusItems.Add(bonusItem);
                }
            }

            if (_validGotchaBonusItems.Count == 0 || _validGotchaBonusItems.Count >= 10)
            {
                return;
            }

            var addCount = 10 - _validGotchaBonusItems.Count;
            var uniqueItems = _validGotchaBonusItems.Where(data =>
            {
                switch (data.bonusItemType)
                {
                    case BonusItemType.Artikul:
                        ArtikulsEntries artikulData;
                        GameEngineContentMap.Artikuls.TryGetValue((int) data.artikulId, out artikulData);
                        var slotType = (ArtikulSlotType) artikulData.artikul_slot_type;
                        if (nonConsumableSlots.Contains(slotType))
                        {
                            return false;
                        }
                        break;
                    case BonusItemType.Skin:
                        return false;
                }
                return true;
            }).ToList();
            // If nothing is repeatable, the list stays shorter than 10.
            if(uniqueItems.Count == 0)
            {
                return;
            }
            var addItems = new List<BonusItem>();
            var uniqueItemsMockup = new List<BonusItem>();
            var breakIndex = 0;
            // breakIndex caps the loop at 99 passes; the mockup list is refilled whenever it
            // empties, so the cycle restarts from the first repeatable item.
            while (addItems.Count < addCount && ++breakIndex < 100)
            {
                if (uniqueItemsMockup.Count == 0)
                {
                    uniqueItemsMockup.AddRange(uniqueItems);
                }
                addItems.Add(uniqueItemsMockup[0]);
                uniqueItemsMockup.RemoveAt(0);
            }

            if (addItems.Count == 0)
            {
                return;
            }

            // The scroll wraps, so the padding is checked at both seams. If the last valid entry
            // has the same type as the first added one, the first two added entries are swapped.
            // If the first valid entry matches the last added one, the last two are swapped.
            if (_validGotchaBonusItems.Count > 1 && addItems.Count > 1)
            {
                if (_validGotchaBonusItems[_validGotchaBonusItems.Count - 1].bonusItemType ==
                    addItems[0].bonusItemType)
                {
                    addItems = addItems.Swap(0, 1).ToList();
                }

                if (_validGotchaBonusItems[0].bonusItemType == addItems[addItems.Count - 1].bonusItemType)
                {
                    addItems = addItems.Swap(addItems.Count - 1, addItems.Count - 2).ToList();
                }
            }
            else if (_validGotchaBonusItems.Count > 1 && addItems.Count == 1)
            {
                // With only one slot to fill, the cycled pick is replaced by a random valid entry
                // from index 1 to Count-1, because Random.Range with ints excludes the upper
                // bound; index 0 is never duplicated.
                addItems.Clear();
                addItems.Add(_validGotchaBonusItems[UnityEngine.Random.Range(1, _validGotchaBonusItems.Count)]);
            }
            _validGotchaBonusItems.AddRange(addItems);
        }

        /// <summary>
        /// Artikul, skin and money prizes are kept; types not listed are dropped. For a nested
        /// Bonus, artikulId is treated as a bonus_id and only the first matching row is added,
        /// recursively. First throws InvalidOperationException when no row matches.
        /// </summary>
        private void FillGotchaBonusItem(BonusItemsEntries bonusItemData)
        {
            var bonusItem = new BonusItem(bonusItemData);
            switch (bonusItem.bonusItemType)
            {
                case BonusItemType.Artikul:
                case BonusItemType.MoneyReal:
                case BonusItemType.MoneyGame:
                case BonusItemType.Skin:
                    _gotchaBonusItems.Add(bonusItem);
                    break;
                case BonusItemType.Bonus:
                    var newBonusItemData = GameEngineContentMap.BonusItems.Values.First(data => data.bonus_id == bonusItem.artikulId);
                    FillGotchaBonusItem(newBonusItemData);
                    break;
            }
        }

        /// <summary>
        /// Refills from the current _gotchaBonusItems, so it shows the last bonus loaded and does
        /// not request new data.
        /// </summary>
        private void Update()
        {
            CacheUserSlots();
            FillGotchaScroll();
        }

        /// <summary>
        /// Each clone's index equals its position in _validGotchaBonusItems, so the index from
        /// FindBonusItemIndex addresses the right scroll item. wrapScroll.Init runs only after all
        /// children are added, and the catalog then loads the queued icons.
        /// </summary>
        private void FillGotchaScroll()
        {
            _root.wrapScroll.ClearGrid();

            FillValidGotchaBonus();

            for (var index = 0; index < _validGotchaBonusItems.Count; index++)
            {
                var bonusItem = _validGotchaBonusItems[index];
                var itemT = NGUITools.AddChild(_root.wrapScroll.grid.gameObject, _root.itemTemplate.gameObject);
                var gotchaItem = itemT.GetComponent<UILobbyGotchaItem>();
                gotchaItem.index = index;
                gotchaItem.bonusItem = bonusItem;
                gotchaItem.bonusItemViewer = _root.bonusItemViewer;
                gotchaItem.isLockGotchaOpen = IsLockGotchaOpen;
                gotchaItem.title.text = index.ToString();

                gotchaItem.gameObject.name = string.Format("[{0}] Item", index);
                gotchaItem.gameObject.SetActive(true);

                // Skin previews get a different icon size from other prizes.
                gotchaItem.ResizeIcon(bonusItem.bonusItemType == BonusItemType.Skin);

                InitCatalogItem(gotchaItem);
            }

            _root.wrapScroll.Init();
            _catalogLoader.Load();
        }

        /// <summary>
        /// A permanent-slot artikul is invalid if any artikul in its shop item's full upgrade list
        /// is equipped. A skin is valid only if a gotcha skin entry exists and is not bought. Every
        /// other type is valid.
        /// </summary>
        private bool ValidateBonusItem(BonusItem bonusItem)
        {
            var retVal = true;
            switch (bonusItem.bonusItemType)
            {
                case BonusItemType.Artikul:
                    ArtikulsEntries artikulData;
                    GameEngineContentMap.Artikuls.TryGetValue((int)bonusItem.artikulId, out artikulData);
                    var slotType = (ArtikulSlotType)artikulData.artikul_slot_type;
                    if (nonConsumableSlots.Contains(slotType) && artikulData.shopItem != null)
                    {
                        var artikulsInShopItem = artikulData.shopItem.GetFullUpgradeList();
                        foreach (var shopItemsEntries in artikulsInShopItem)
                        {
                            if (_userArtikuls.Contains(shopItemsEntries.artikulId))
                            {
                                retVal = false;
                                break;
                            }
                        }
                    }
                    break;
                case BonusItemType.Skin:
                    var skinView = _playerSkinManager.GetGotchaSkinEntry(bonusItem.artikulId);
                    retVal = skinView != null && !skinView.isBought;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Picks the icon source for each prize type; both money types take their icons from in-app
        /// entries. If no matching entry exists, icon keeps its initial value and is still passed
        /// to the loader.
        /// </summary>
        private void InitCatalogItem(UILobbyGotchaItem gotchaItem)
        {
            var icon = string.Empty;
            switch (gotchaItem.bonusItem.bonusItemType)
            {
                case BonusItemType.Artikul:
                    ArtikulsEntries artikulData;
                    GameEngineContentMap.Artikuls.TryGetValue((int)gotchaItem.bonusItem.artikulId, out artikulData);
                    icon = _catalogLoader.Check(artikulData.large_icon, artikulData.GetFullLargeIconPath);
                    break;
                case BonusItemType.Skin:
                    SkinsEntries skinData;
                    GameEngineContentMap.Skins.TryGetValue((int)gotchaItem.bonusItem.artikulId, out skinData);
                    icon = _catalogLoader.Check(skinData.preview_picture, skinData.GetFullPreviewPicturePath);
                    break;
                case BonusItemType.MoneyGame:
                    var inApp = global::Content.ContentMap.Inapps.Values.FirstOrDefault(x => x.id == 26);
                    if (inApp != null)
                    {
                        icon = _catalogLoader.Check(inApp.icon, inApp.GetFullIconPath);
                    }
                    break;
                case BonusItemType.MoneyReal:
                    var inApp2 = global::Content.ContentMap.Inapps.Values.FirstOrDefault(x => x.inapp == "com.mine.shooting.gold3");
                    if (inApp2 != null)
                    {
                        icon = _catalogLoader.Check(inApp2.icon, inApp2.GetFullIconPath);
                    }
                    break;
            }
            _catalogLoader.Add(gotchaItem.GetComponent<UIWidget>(), gotchaItem.icon, icon, loadAsync:true);
        }

        private void OnGotchaDataUpdate(GotchaEntries gotchaData, int currentBonusId,
            int openBonusId, int timeLeftAvailable, int count)
        {
            // Updates that arrive during an open are dropped; the close handler requests fresh
            // data afterwards.
            if (_lockGotchaDataUpdate)
            {
                return;
            }

            // The prize list is rebuilt only for a positive, changed bonus id. Two updates with id
            // 5 in a row refill once, while UpdateUI runs both times.
            if (currentBonusId > 0 && _currentBonusId != currentBonusId)
            {
                _currentBonusId = currentBonusId;
                Log.Info("[LobbyGotchaHud::OnGotchaDataUpdate] >>> 1, currentBonusId:{0}, openBonusId:{1}", _currentBonusId, openBonusId);
                FillGotchaBonus(_currentBonusId);
            }

            UpdateUI(gotchaData, timeLeftAvailable);
        }

        /// <summary>
        /// Only the first received item drives the spin. Dragging stays disabled until
        /// OnUIGotchaItemClose enables it again.
        /// </summary>
        private void OnBonusGotchaOpen(RemoteData.Lua.BonusItemMessage[] bonusItems)
        {
            if (bonusItems == null)
            {
                return;
            }

            if (bonusItems.Length == 0)
            {
                return;
            }

            _root.bonusController.Clear();
            _root.bonusController.AddBonusItems(bonusItems);
            // The controller converts the messages, so the prize is read back from it rather than
            // from the raw array.
            _receiveBonusItem = _root.bonusController.GetBonusItems()[0];

            var index = FindBonusItemIndex(_receiveBonusItem);

            _root.wrapScroll.SetCanDraggable(false);
            _root.wrapScroll.ScrollTo(index, true, OnWrapScrollComplete);
            SoundProvider.PlaySingleSound2D(219);
        }

        /// <summary>
        /// Artikuls and skins match on type and id. Money matches on type only, so the first money
        /// entry of that type is used. Other types use Equals. FindIndex returns -1 when nothing
        /// matches.
        /// </summary>
        private int FindBonusItemIndex(BonusItem bonusItem)
        {
            var index = _validGotchaBonusItems.FindIndex(data =>
            {
                switch (data.bonusItemType)
                {
                    case BonusItemType.Artikul:
                    case BonusItemType.Skin:
                        return data.bonusItemType == bonusItem.bonusItemType && data.artikulId == bonusItem.artikulId;
                    case BonusItemType.MoneyReal:
                    case BonusItemType.MoneyGame:
                        return data.bonusItemType == bonusItem.bonusItemType;
                    default:
                        return data.Equals(bonusItem);
                }
            });
            return index;
        }

        /// <summary>
        /// The slot manager is fetched again here rather than relying on the reference from
        /// Resubscribe.
        /// </summary>
        private void CacheUserSlots()
        {
            _userArtikuls.Clear();
            SingletonManager.Get(out _slotManager);
            CacheUserSlotsForType('w');
            CacheUserSlotsForType('p');
        }

        private void CacheUserSlotsForType(char type)
        {
            // A slot type with no entry is skipped; empty slots are ignored, and the Contains
            // check keeps the set free of repeat additions.
            if (!_slotManager.slots.ContainsKey(type))
            {
                return;
            }
            var slots = _slotManager.slots[type];
            foreach (var slot in slots)
            {
                if (!slot.IsEmpty && !_userArtikuls.Contains((int)slot.artikul))
                {
                    _userArtikuls.Add((int)slot.artikul);
                }
            }
        }
    }
}
