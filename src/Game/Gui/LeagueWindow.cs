/*
 * Shows the league change screen after a level message: an "up" panel with the new level, rewards,
 * newly available items and a level bar, or a "down" panel that suggests the best upgrade and the
 * best shop purchase. Making the window visible builds the NGUI hierarchy and an icon loader in
 * HandleViewChanged, and SetLevelInfo must come after that because every fill method writes into
 * hierarchy_ and loader_. When a battle stats table manager exists, a dummy clone of the local
 * player is shown through its own camera. Hiding the window tears the UI down and removes the
 * clone on the next update. Closing respawns the player in the lobby and raises OnWindowClosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleTo.Infrastructure;
using SolleTo.Sounds;
using SolleTo.Utils;
using SolleTo.Utils.Unity;
using EvriNex;
using EvriNex.Actors;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Logic;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using EvriNex.Windows;
using CraftyMultiplayerEngine;
using Extensions;
using Game.GameStates;
using RemoteData.Lua;
using UnityEngine;
using DG.Tweening;
using Transform = UnityEngine.Transform;

namespace Game.Gui
{
    public class LeagueWindow : GameWindow
    {
        public LeagueWindow()
            : base(false, false, true)
        {
            // The same spawn manager places the player at the league position when info is set and
            // back at the lobby position on close.
            spawnManager_ = new PlayerSpawnManager();
            ViewChanged += HandleViewChanged;
        }

        public event Action OnWindowClosed;

        /// <summary>
        /// Builds everything on show and destroys it on hide. The show branch also caches the
        /// player and HUD managers that SetLevelInfo and the click handlers use later.
        /// </summary>
        void HandleViewChanged(object sender, BoolEventArguments e)
        {
            if (Visible)
            {
                PrefabsManagerNGUI prefabsManager;
                SingletonManager.Get(out prefabsManager);
                SingletonManager.Get(out hudStateSwitcher_);
                SingletonManager.Get(out _myPlayerManager);
                
                hierarchy_ = prefabsManager.InstantiateNGUIIn<UILeagueWindowHierarchy>("UILeagueWindow", nguiManager.UiRoot.gameObject);
                loader_ = new CatalogLoader<CatalogItem>(3);
                SetContent(hierarchy_.transform, false, true,false, false, false);
                hierarchy_.OnCloseTrigger += OnCloseTriggerClick;
                // The back element is shown only when a BattleStatsTableManager can be resolved,
                // the same condition SetLevelInfo uses to build the actor clone.
                hierarchy_.back.gameObject.SetActive(SingletonManager.TryGet(out _battleStatsTableManager));
            }
            else
            {
                hierarchy_.UpRewardsContainer.Clear();
                loader_.Items.Clear();
                loader_ = null;
                hierarchy_.OnCloseTrigger -= OnCloseTriggerClick;
                UnityEngine.Object.Destroy(hierarchy_.gameObject);
                // The clone and its camera are destroyed on the next update rather than at once;
                // ClearActorClone checks for null, so hiding without a clone is harmless.
                UnityEvent.OnNextUpdate(ClearActorClone);
            }
        }

        /// <summary>
        /// Needs the window to be visible already, because _myPlayerManager, hierarchy_ and loader_
        /// are assigned only in HandleViewChanged. The branch compares the new level with
        /// levelBefore: a higher level, for example 7 after 6, fills the up panel. An equal or
        /// lower level, for example 6 after 7, fills the down panel.
        /// </summary>
        public void SetLevelInfo(LevelupMessage message, int levelBefore)
        {
            spawnManager_.mode = SpawnMode.LobbyLeaguePosition;
            spawnManager_.Spawn();
            SingletonManager.Get<MyPlayerManager>().model.visibility.ByGameLogic = true;
            SoundProvider.PlaySingleSound2D(GameEngineContentMap.SoundSettings.levelUpSound);

            if (SingletonManager.TryGet(out _slotManager))
            {
                _slotManager.SelectFirstSlot(true);
            }
            // The actor preview is built only when the battle stats table manager exists. It is a
            // dummy clone of the local player model with a tagged nickname, held at 2.0 by the
            // actor holder, and it gets its own rotator.
            if (SingletonManager.TryGet(out _battleStatsTableManager))
            {
                _actorModel = PlayerStatsModel.Clone(_myPlayerManager.model);
                _actorModel.nickname = _actorModel.nickname + " [LeagueUp]";
                _actorModel.IsDummy = true;
                _actorHolder = new ActorHolder();
                _actorHolder.AddActor(_actorModel, 2.0f);
                _actorRotator = new ActorRotator(_actorModel);
                // Posing the clone waits until its body view reports an update; see
                // HandleBodyViewUpdated.
                _actorHolder.PlaymateEntity.Controller.BodyViewUpdated += HandleBodyViewUpdated;

                // Adds a separate camera drawn above others of lower depth. It clears only depth,
                // so it overlays the UI already drawn, and its viewport rect starts half a screen
                // to the left.
                var cameraObj = new GameObject("[LeagueUpCamera]");
                _actorCamera = cameraObj.AddComponent<Camera>();
                _actorCamera.depth = 5;
                _actorCamera.cullingMask = 65536;
                _actorCamera.clearFlags = CameraClearFlags.DepthOnly;
                _actorCamera.useOcclusionCulling = false;
                _actorCamera.allowHDR = false;
                _actorCamera.allowMSAA = false;
                _actorCamera.rect = new Rect(-0.5f, 0, 1f, 1f);
            }
            

            if (message.expLevelUpdate.level > levelBefore)
            {
                InitUpContainer(message, levelBefore);
            }
            else
            {
                InitDownContainer(message, levelBefore);
            }
        }

        /// <summary>
        /// Runs once: it unsubscribes itself first. It moves the clone onto the preview camera's
        /// layer, places and turns it in front of that camera, then anchors the level bar to the
        /// clone's position as seen by that camera.
        /// </summary>
        void HandleBodyViewUpdated(PlayerBodyViewUpdatedEventArgs obj)
        {
            _actorHolder.PlaymateEntity.Controller.BodyViewUpdated -= HandleBodyViewUpdated;
            _actorHolder.PlaymateEntity.Transform.gameObject.SetLayer(16);
            _actorHolder.PlaymateEntity.Model.SetPosition(new Vector3(0f, -3.39f, 5.13f), 
                new Vector3(0f, 170f, 0f), 
                false);
            hierarchy_.HealthBarController.SetPosition(_actorModel.Position, _actorCamera);
        }

        /// <summary>
        /// Disposes the holder and the rotator together and sets the holder to null, so a second
        /// call skips that block. The camera block checks only that the camera reference is not
        /// null.
        /// </summary>
        void ClearActorClone()
        {
            if(_actorHolder != null && _actorHolder.PlaymateEntity != null)
            {
                _actorHolder.PlaymateEntity.Transform.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(_actorHolder.PlaymateEntity.Transform.gameObject);
                _actorHolder.Dispose();
                _actorRotator.Dispose();
                _actorHolder = null;
            }
            
            if(_actorCamera != null)
            {
                _actorCamera.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(_actorCamera.gameObject);    
            }
        }

        /// <summary>
        /// Sets both level labels and the optional small medal label, unpacks the reward items, and
        /// lists items that become available at the new level. It then starts the level bar from
        /// the old and new level entries. TryGetValue leaves an entry null when a level has no row,
        /// and that null is passed on to Init.
        /// </summary>
        private void InitUpContainer(LevelupMessage message, int levelBefore)
        {
            var level = message.expLevelUpdate.level;
            hierarchy_.UpNewLeagueLabel.text = level.ToString();
            hierarchy_.UpOldLeagueLabel.text = levelBefore.ToString();
            if (hierarchy_.UpSmallMedalLabel != null)
            {
                hierarchy_.UpSmallMedalLabel.text = level.ToString();
            }

            hierarchy_.UpRewardsContainer.AddBonusItems(message.bonusItems);
            hierarchy_.UpRewardsContainer.Unpack();

            FillAvailableItems(level);
            hierarchy_.HealthBarController.gameObject.SetActive(true);
            ExpLevelsEntries oldEntry;
            MultiplayerContentMap.ExpLevels.TryGetValue(levelBefore, out oldEntry);
            ExpLevelsEntries newEntry;
            MultiplayerContentMap.ExpLevels.TryGetValue(level, out newEntry);
            hierarchy_.HealthBarController.Init(oldEntry, newEntry);
            
            hierarchy_.UpContainer.SetActive(true);
            hierarchy_.DownContainer.SetActive(false);
        }

        /// <summary>
        /// The call order matters: FillTopUpgrade fills slots_, which FillTopBuy reads to skip
        /// equipped articles. The single loader_.Load runs after both have queued their icons.
        /// </summary>
        private void InitDownContainer(LevelupMessage message, int levelBefore)
        {
            var level = message.expLevelUpdate.level;
            hierarchy_.DownNewLeagueLabel.text = level.ToString();
            hierarchy_.DownOldLeagueLabel.text = levelBefore.ToString();
            if(hierarchy_.DownSmallMedalLabel != null)
            {
                hierarchy_.DownSmallMedalLabel.text = level.ToString();
            }
            
            FillTopUpgrade(level);
            FillTopBuy(level);
            FillBankPosition();
            loader_.Load();

            hierarchy_.HealthBarController.gameObject.SetActive(false);
            hierarchy_.UpContainer.SetActive(false);
            hierarchy_.DownContainer.SetActive(true);
        }

        void FillBankPosition()
        {
        }
        
        /// <summary>
        /// Suggests the highest-rated shop item that is visible, unlocked exactly at this level,
        /// has an article the level allows, has no downgrade, and whose article is not already in a
        /// slot. Ties keep the first item found, because only a strictly higher rating replaces the
        /// pick; with ratings 10, 15 and 15, the first 15 wins.
        /// </summary>
        void FillTopBuy(int level)
        {
            var usedSlots =
                new Dictionary<int, SlotData>();
            // Indexes slots by article id and keeps the first slot for each duplicate id; only the
            // keys are used afterwards.
            foreach (var slot in slots_)
            {
                if (!usedSlots.ContainsKey((int)slot.artikul))
                {
                    usedSlots.Add((int)slot.artikul, slot);
                }
            } //Закешировали слоты, поехали

            ShopItemsEntries topShop = null;
            foreach (var shop in GameEngineContentMap.ShopItems.Values)
            {
                if (shop.hidden == 1 || shop.min_level != level || shop.artikul == null || shop.artikul.min_level > level
                            || usedSlots.ContainsKey(shop.artikulId) || shop.downgrade != null)
                {
                    continue;
                }
                if (topShop == null)
                {
                    topShop = shop;
                }
                else if (topShop.artikul.rating < shop.artikul.rating)
                {
                    topShop = shop;
                }
            }

            if (topShop == null)
            {
                Log.Error("TopShop item not found");
                return;
            }

            hierarchy_.BuyItem.powerValueLabel.text = topShop.artikul.rating.ToString();
            hierarchy_.BuyItem.titleLabel.text = topShop.artikul.title;
            // Queues the icon only; loading happens in InitDownContainer's loader_.Load.
            loader_.Add(hierarchy_.BuyItem.widget, hierarchy_.BuyItem.icon, loader_.Check(topShop.artikul.large_icon,
                topShop.artikul.GetFullLargeIconPath), null, null, true);
            // Clicking stores the article in the shop HUD's static selection, switches the HUD
            // state and closes this window, so the shop can open on that item.
            hierarchy_.BuyItem.OnClick += () =>
            {
                ShopHudProject.SelectArtikulId = topShop.artikulId;
                ShopHudProject.FromInventory = true;
                hudStateSwitcher_.Switch(268435456L);
                OnCloseTriggerClick();
            };
        }

        /// <summary>
        /// Looks at each equipped slot's article and its next upgrade. It keeps upgrades that
        /// exist, have a shop item, are not hidden and are allowed at this level, then shows the
        /// highest rated one; ties keep the earlier slot. slots_ is saved for FillTopBuy.
        /// </summary>
        void FillTopUpgrade(int level)
        {
            var slotManager = SingletonManager.Get<SlotManager>();
            slots_ = SlotLogic.SlotsToArray(slotManager.slots);

            ArtikulsEntries topUpgrade = null;
            foreach (var slot in slots_)
            {
                var artikul = GameEngineContentMap.Artikuls[(int) slot.artikul];
                if (artikul == null)
                {
                    continue;
                }
                if (artikul.upgrade_id <= 0)
                {
                    continue;
                }
                var artikulUp = GameEngineContentMap.Artikuls[artikul.upgrade_id];
                if (artikulUp == null || artikulUp.shopItem == null)
                {
                    continue;
                }

                //Не доступен по уровню
                if (artikulUp.shopItem.hidden == 1 || artikulUp.shopItem.min_level > level || artikulUp.min_level > level)
                {
                    continue;
                }
                if (topUpgrade == null)
                {
                    topUpgrade = artikulUp;
                }
                else if (topUpgrade.rating < artikulUp.rating)
                {
                    topUpgrade = artikulUp;
                }
            }

            if (topUpgrade == null)
            {
                Log.Error("TopUpgrade item not found");
            }
            else
            {
                var sources = topUpgrade.shopItem.GetFullUpgradeList();
                // The upgrade's position in its shop item's full upgrade list becomes the number
                // in the localized "up" label.
                var it = sources.FindIndex(data => data.artikulId == topUpgrade.id);
                hierarchy_.UpgradeItem.powerValueLabel.text = topUpgrade.rating.ToString();
                hierarchy_.UpgradeItem.titleLabel.text = topUpgrade.title;
                hierarchy_.UpgradeItem.upLabel.text = UtilsLocalization.Localize("ui.shop.word.up", it);
                loader_.Add(hierarchy_.UpgradeItem.widget, hierarchy_.UpgradeItem.icon, loader_.Check(topUpgrade.large_icon,
                    topUpgrade.GetFullLargeIconPath), null, null, true);

                hierarchy_.UpgradeItem.OnClick += () =>
                {
                    ShopHudProject.SelectArtikulId = topUpgrade.id;
                    ShopHudProject.FromInventory = true;
                    hudStateSwitcher_.Switch(268435456L);
                    OnCloseTriggerClick();
                };
            }
        }

        /// <summary>
        /// Collects every visible shop article unlocked exactly at this level and fills the preview
        /// textures in order. With 5 textures and 2 items, textures 2 to 4 have their parent
        /// objects hidden. Items beyond the texture count are not shown. When there are no items,
        /// the whole grid is hidden.
        /// </summary>
        private void FillAvailableItems(int level)
        {
            var items = new List<ArtikulsEntries>();
            foreach (var shop in GameEngineContentMap.ShopItems.Values)
            {
                if (shop.hidden == 1 || shop.min_level != level || shop.artikul == null || shop.artikul.min_level > level 
                    || shop.downgrade != null)
                {
                    continue;
                }
                items.Add(shop.artikul);
            }

            if (items.Count > 0)
            {
                hierarchy_.AvailableGrid.gameObject.SetActive(true);
                for (var i = 0; i < hierarchy_.AvailableItems.Count; i++)
                {
                    var texture = hierarchy_.AvailableItems[i];
                    if (i >= items.Count)
                    {
                        texture.transform.parent.gameObject.SetActive(false);
                        continue;
                    }
                    var item = items[i];
                    UIWidget widget = texture.transform.parent.gameObject.GetComponent<UIWidget>();
                    loader_.Add(widget, texture, loader_.Check(item.large_icon, item.GetFullLargeIconPath), null, null,
                        true);
                }
                // Loads the icons at once and repositions the grid after some cells were hidden.
                loader_.Load();
                hierarchy_.AvailableGrid.Reposition();
            }
            else
            {
                hierarchy_.AvailableGrid.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Detaching the handler again on hide is harmless, since removing a delegate that is not
        /// subscribed does nothing in C#.
        /// </summary>
        private void OnCloseTriggerClick()
        {
            Log.Info("[LeagueWindow::OnCloseTriggerClick] Click");
            hierarchy_.OnCloseTrigger -= OnCloseTriggerClick;
            windowsManager.ToggleWindow(this, false);
            spawnManager_.mode = SpawnMode.LobbyState;
            spawnManager_.Spawn();
            OnWindowClosed.SafeInvoke();
        }

        private UILeagueWindowHierarchy hierarchy_;
        private CatalogLoader<CatalogItem> loader_;
        private PlayerSpawnManager spawnManager_;
        private HudStateSwitcher hudStateSwitcher_;
        private MyPlayerManager _myPlayerManager;
        private BattleStatsTableManager _battleStatsTableManager;
        private SlotManager _slotManager;
        private PlayerStatsModel _actorModel;
        private ActorHolder _actorHolder;
        private ActorRotator _actorRotator;
        private Camera _actorCamera;
        
        /// <summary>
        /// Equipped slots copied by FillTopUpgrade; null until it runs.
        /// </summary>
        SlotData[] slots_;
    }
}
