/*
 * Builds and refreshes a grid of kit slots from the slots-kits content table. Slots appear only
 * when the player's slot data holds at least two kits that each contain an automatic, a sniper and
 * a melee item. SetData supplies the three managers, and until then a refresh only re-enables the
 * grid. A click sends an active-kit change to the shop manager and blocks further clicks until
 * SlotLogic.ActiveKitChanged arrives, which records the new kit and redraws the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Content;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Logic;
using UnityEngine;

namespace Game.Gui {
    public sealed class KitsWidget : MonoBehaviour {
        public UIGrid kitsGrid;
        public GameObject kitTemplate;

        private EvriNex.Player.MyPlayerManager _myPlayerManager;
        private EvriNex.Managers.SlotManager _slotManager;
        private CraftyMultiplayerEngine.NetworkShopManager _shopManager;
        /// <summary>
        /// Slots are created once by UpdateKitsWidget and reused on later refreshes, where they are
        /// found by kitId.
        /// </summary>
        private List<KitSlot> _listKits = new List<KitSlot>();
        /// <summary>
        /// Slot whose kit change request is pending; while non-null it blocks further clicks, until
        /// ActiveKitChanged arrives or the widget is disabled.
        /// </summary>
        private KitSlot _kitChanging;
        /// <summary>
        /// One loader shared by every slot; each slot receives it in Init, and Load runs once per
        /// refresh.
        /// </summary>
        private EvriNex.Windows.CatalogLoader<CommonCatalogLoaderItem> _catalogLoader;

        /// <summary>
        /// True only after SetData has supplied all three managers; refreshes before that do
        /// nothing except re-enable the grid.
        /// </summary>
        private bool isDataInited {
            get { return _myPlayerManager != null 
                  && _slotManager != null 
                  && _shopManager != null; }
        }

        /// <summary>
        /// Ids of kits that passed FillFilledKits; the list is rebuilt from scratch on each call.
        /// </summary>
        private List<int> _listValideKitId = new List<int>();

        private void Awake() {
            _catalogLoader = new EvriNex.Windows.CatalogLoader<CommonCatalogLoaderItem>(0);
        }

        private void OnEnable() {
            // Refresh first so SubscribeKits sees the slots that exist; it hooks only slots
            // already in _listKits at that moment.
            UpdateKitsWidget();
            SubscribeKits();
        }

        private void OnDisable() {
            UnsubscribeKits();
            ClearContentLoader();
            // Clears the click lock, since ActiveKitChanged is no longer heard after
            // unsubscribing.
            _kitChanging = null;
        }

        public void SetData(EvriNex.Player.MyPlayerManager playerManager,
                            EvriNex.Managers.SlotManager slotManager,
                            CraftyMultiplayerEngine.NetworkShopManager shopManager) {
            _myPlayerManager = playerManager;
            _slotManager = slotManager;
            _shopManager = shopManager;

            // Empties the shared loader's items before the refresh re-inits every slot with it.
            ClearContentLoader();
            UpdateKitsWidget();
        }

        private void UpdateKitsWidget() {
            // Scheduled before the data check, so the grid is re-enabled on the next frame even
            // when nothing is built.
            UnityEvent.OnNextUpdate(() => { kitsGrid.enabled = true; });
            if (!isDataInited) {
                return;
            }

            var countKitValides = FillFilledKits();
            // With fewer than two valid kits, nothing is created or updated and existing slots
            // keep their last state; one valid kit returns here.
            if (countKitValides < 2) {
                return;
            }

            // The first refresh that gets this far creates the slots; later ones only re-init the
            // existing slots.
            bool needInit = _listKits.Count == 0;
            int kitId = _myPlayerManager.model.CurrentSlotsKit;

            var kitsSlotData =
                ContentMap.SlotsKits.Values.ToArray();
            // Sorted by number, so slots are added to the grid in kit-number order.
            Array.Sort(kitsSlotData,
                       (a, b) => a.number.CompareTo(b.number));

            for (int i = 0; i < kitsSlotData.Length; i++) {
                var kitSlotData = kitsSlotData[i];

                KitSlot newKitSlot = null;

                // Kits missing from _listValideKitId get no slot and are skipped in both branches.
                if (needInit && _listValideKitId.Contains(kitSlotData.id)) {
                    newKitSlot = AddKitSlotToGrid(kitSlotData);
                    _listKits.Add(newKitSlot);
                } else if (!needInit && _listValideKitId.Contains(kitSlotData.id)) {
                    newKitSlot = _listKits.FirstOrDefault(item => item.kitId == kitSlotData.id);
                    // A kit that became valid after the slots were created has no slot, so it is
                    // logged and skipped.
                    if (newKitSlot == null) {
                        Log.Error("[KitsWidget::UpdateKitsWidget] Not find kit item for update");
                        continue;
                    }
                }

                if (newKitSlot != null) {
                    // The title puts the kit number into the localized format; the selected flag
                    // is true only for the player's current kit.
                    newKitSlot.Init(
                                    kitSlotData.id,
                                    string.Format(Localisations.Get("inventory.kits.title"),
                                                  kitSlotData.number),
                                    kitSlotData.id == kitId,
                                    _slotManager, _catalogLoader);

                    newKitSlot.gameObject.SetActive(true);
                }
            }

            // Runs after every slot's Init has received the loader.
            _catalogLoader.Load();
        }

        private KitSlot AddKitSlotToGrid(SlotsKitsEntries kitSlotData) {
            GameObject newKitObj = NGUITools.AddChild(kitsGrid.gameObject,
                                                      kitTemplate.gameObject);
            var newKitSlot = newKitObj.GetComponent<KitSlot>();
            // The object is named after the kit number, e.g. "3".
            newKitSlot.name = string.Format("{0}", kitSlotData.number);
            newKitSlot.kitId = kitSlotData.id;
            newKitObj.gameObject.SetActive(true);

            return newKitSlot;
        }

        /// <summary>
        /// Handlers go on each existing slot and on the static SlotLogic event; UnsubscribeKits
        /// removes the same set.
        /// </summary>
        private void SubscribeKits() {
            for (int i = 0; i < _listKits.Count; i++) {
                var kitItem = _listKits[i];
                kitItem.OnKitSelect += OnKitSlotClick;
            }
            SlotLogic.ActiveKitChanged += SlotLogicOnActiveKitChanged;
        }

        private void UnsubscribeKits() {
            for (int i = 0; i < _listKits.Count; i++) {
                var kitItem = _listKits[i];
                kitItem.OnKitSelect -= OnKitSlotClick;
            }
            SlotLogic.ActiveKitChanged -= SlotLogicOnActiveKitChanged;
        }

        private void OnKitSlotClick(KitSlot kitSlot) {
            // Clicks are ignored while a request is pending.
            if (_kitChanging != null) {
                return;
            }

            int kitId = _myPlayerManager.model.CurrentSlotsKit;
            // Clicking the kit that is already active sends nothing.
            if (kitId == kitSlot.kitId) {
                return;
            }

            _kitChanging = kitSlot;
            // No callback is passed; completion is handled by SlotLogicOnActiveKitChanged.
            _shopManager.SendActiveKitChange(_kitChanging.kitId, null);
        }

        private void SlotLogicOnActiveKitChanged() {
            // Writes the requested kit into the model, sends the statistics event, clears the lock
            // and refreshes, so the selected flag moves to the new kit.
            _myPlayerManager.model.CurrentSlotsKit = _kitChanging.kitId;
            StatisticsManager.SendEvent("af_kit_change_battle");
            _kitChanging = null;

            UpdateKitsWidget();
        }

        private void ClearContentLoader() {
            _catalogLoader.Items.Clear();
        }

        /// <summary>
        /// Rebuilds _listValideKitId and returns its count. A kit counts only when the slot manager
        /// holds at least one of its entries of each of the AUTOMATIC, SNIPER and MELEE slot types;
        /// a kit with an automatic and a melee item but no sniper is skipped. Returns 0 when the
        /// content table has no kits.
        /// </summary>
        public int FillFilledKits() {
            _listValideKitId.Clear();

            var itemKits = ContentMap.SlotsKits.Values.ToArray();
            if (itemKits.Length == 0) {
                return 0;
            }

            var slotKits = _slotManager.SlotsKits;

            foreach (var kitData in itemKits) {
                // All slot entries that belong to this kit; a kit with no entries is skipped.
                var currentKitData =
                    slotKits.Where(data => data.kitId == kitData.id).ToList();

                if (currentKitData.Count == 0) {
                    continue;
                }

                var validItem = currentKitData.FirstOrDefault(data => {
                    // Entries whose artikul id is missing from the Artikuls table never match.
                    ArtikulsEntries artData;
                    return EvriNex.Content.GameEngineContentMap.Artikuls.TryGetValue(data.artikulId, out artData)
                           && artData.artikul_slot_type == (int)ArtikulSlotType.AUTOMATIC;
                });

                if (validItem == null) {
                    continue;
                }

                validItem = currentKitData.FirstOrDefault(data => {
                    ArtikulsEntries artData;
                    return EvriNex.Content.GameEngineContentMap.Artikuls.TryGetValue(data.artikulId, out artData)
                           && artData.artikul_slot_type == (int)ArtikulSlotType.SNIPER;
                });

                if (validItem == null) {
                    continue;
                }

                validItem = currentKitData.FirstOrDefault(data => {
                    ArtikulsEntries artEntry;
                    return EvriNex.Content.GameEngineContentMap.Artikuls.TryGetValue(data.artikulId, out artEntry)
                           && artEntry.artikul_slot_type == (int)ArtikulSlotType.MELEE;
                });

                if (validItem == null) {
                    continue;
                }

                // Reached only after all three slot types were found.
                _listValideKitId.Add(kitData.id);
            }
            return _listValideKitId.Count;
        }
    }
}
