/*
 * Drives the in-battle weapon slot HUD: it fills each BattleWeaponSlot from slot data, slides the
 * slots between a collapsed and a deployed layout, and picks which weapon to switch to when the
 * selector is tapped or ammo runs out. UpdateSlots fills the slots and records the current one.
 * The selector handlers and the two out-of-ammo callbacks run SelectWeaponLooped, which filters
 * weaponSlotList into the shared scratch list _filteredWeaponSlotList and ranks it by rating, then
 * clip ammo, then the type order in _filterWeaponSlotList. _currentBattleWeaponSlot,
 * _beforePistolWeapon and the _forceReload/_reloadNextWeapon flags carry state between one
 * selection pass and the caller that reads them right after. Start must run before the selection
 * code, which reads the singletons it fetches, and OnEnable/OnDisable tie slot, shot and death
 * events to the component's enabled state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Content;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Combat;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using EvriNex.Windows;
using DG.Tweening;
using Game.Tutorial;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Gui
{
    /// <summary>
    /// Awake reads weaponSelector and all five anchors without null checks, so they must be
    /// assigned in the scene.
    /// </summary>
    public sealed class BattleWeaponSlots : MonoBehaviour
    {
        /// <summary>
        /// The two layouts StartAnimation moves the slots to; Deploying is the open list,
        /// Collapsing stacks every slot on the selector.
        /// </summary>
        public enum State
        {
            Collapsing = 0,
            Deploying = 1,
        }

        /// <summary>
        /// Raised at the end of StartAnimation right after the 0.25 s tweens are started, so
        /// handlers run before the slots have finished moving.
        /// </summary>
        public event Action<State> OnAnimationComplete = delegate { };

        /// <summary>
        /// Raised by SelectSlot with the chosen slot's catalog entry and slot data; the empty
        /// default delegate lets it be invoked with no subscribers.
        /// </summary>
        public event Action<ArtikulsEntries, SlotData> OnSlotSelect = delegate { };

        private State _currentState = State.Deploying;

        /// <summary>
        /// Static, so it is shared by every instance; it is true for 0.25 s after a selector press
        /// and then reset by a shared timer.
        /// </summary>
        public static bool selectorWasPressed;

        public Transform shotgunSlotAnchor;
        public Transform pistolSlotAnchor;
        public Transform heavySlotAnchor;
        public Transform sniperSlotAnchor;
        public Transform automaticSlotAnchor;

        /// <summary>
        /// Order matters: the one-argument SelectWeaponLooped falls back to the first non-empty
        /// slot here, and StartAnimation gives the i-th non-empty slot the i-th anchor height.
        /// </summary>
        public List<BattleWeaponSlot> weaponSlotList;
        public BattleWeaponSlot CurrentBattleWeaponSlot { get { return _currentBattleWeaponSlot; } }

        /// <summary>
        /// Null when the list is unassigned or holds no PISTOL slot.
        /// </summary>
        public BattleWeaponSlot PistolSlot
        {
            get
            {
                BattleWeaponSlot pistol = null;

                if (weaponSlotList != null)
                    pistol = weaponSlotList.Find(data => data.slotType == ArtikulSlotType.PISTOL);

                return pistol;
            }
        }

        public BattleWeaponSelector weaponSelector;
        public UISprite slotsBackground;

        private BattleWeaponSlot _currentBattleWeaponSlot;
        private BattleWeaponSlot _selectChangeSlot;
        private CombatInteraction combatInteraction_;
        private AutoAimController aimController_;
        private MyPlayerManager playerManager_;
        /// <summary>
        /// Collider on this GameObject, enabled only while the list is deployed; fetched lazily by
        /// SetBlockerDrochevaState.
        /// </summary>
        private Collider _blockerDrocheva;

        /// <summary>
        /// Holds one height only, the selector's, so in StartAnimation every collapsing slot falls
        /// back to index 0 and stacks on the selector.
        /// </summary>
        private List<float> _listAnchorYCollapsing = new List<float>();
        /// <summary>
        /// Heights in this order: automatic, shotgun, sniper, heavy, pistol. StartAnimation indexes
        /// them by a slot's position among the non-empty slots, not by its type, so with three
        /// non-empty slots the third one moves to the sniper height whatever its type.
        /// </summary>
        private List<float> _listAnchorYDeploing = new List<float>();

        /// <summary>
        /// Tie-break order when several weapons share the top rating and clip ammo; SNIPER is
        /// absent because the sniper slot is pulled out and handled on its own.
        /// </summary>
        public List<ArtikulSlotType> _filterWeaponSlotList = new List<ArtikulSlotType>
        {
            ArtikulSlotType.AUTOMATIC,
            ArtikulSlotType.ROCKET_LAUNCHER,
            ArtikulSlotType.SHOTGUN,
            ArtikulSlotType.PISTOL
        };

        /// <summary>
        /// Scratch list rebuilt by GetNextWeaponSlot and FilterSlots and narrowed by the ranking
        /// steps; its contents are meaningful only inside one call, and the LINQ steps replace it
        /// with new lists.
        /// </summary>
        public List<BattleWeaponSlot> _filteredWeaponSlotList = new List<BattleWeaponSlot>(10);

        /// <summary>
        /// Set when a selection pass falls back to the pistol because no other slot is usable;
        /// OnOutOfAmmoAll and OnOutOfAmmoInClip read and clear it right after the pass.
        /// </summary>
        bool _forceReload;
        /// <summary>
        /// Set after returning from the pistol or after a forced pistol fallback, so the next
        /// OnOutOfAmmoInClip returns true early; every four-argument selection pass clears it.
        /// </summary>
        bool _reloadNextWeapon;

        /// <summary>
        /// Weapon that was current when the pistol was taken as a fallback; cleared on switching
        /// back and when the local player is resurrected.
        /// </summary>
        BattleWeaponSlot _beforePistolWeapon;

        /// <summary>
        /// Handed to the full selection pass on a selector tap and printed if that pass fails;
        /// emptied at the start of each tap.
        /// </summary>
        StringBuilder _weaponSelectLog = new StringBuilder();

        /// <summary>
        /// Which slots FilterSlots drops. For a slot with clip 0 and reserve 30, EmptyClipAmmo
        /// drops it while EmptyAllAmmo keeps it, because the reserve test is ANDed onto the clip
        /// test.
        /// </summary>
        [Flags]
        enum FilterAmmoType
        {
            None = 0,

            EmptyClipAmmo = 1 << 0,
            EmptyBackpackAmmo = 1 << 1,

            EmptyAllAmmo = EmptyClipAmmo | EmptyBackpackAmmo,
        }

        /// <summary>
        /// Records the anchor heights before any tween moves things, and starts with the input
        /// blocker off.
        /// </summary>
        private void Awake()
        {
            SetBlockerDrochevaState(false);

            _listAnchorYCollapsing = new List<float>
            {
                weaponSelector.transform.localPosition.y,
            };

            _listAnchorYDeploing = new List<float>
            {
                automaticSlotAnchor.localPosition.y,
                shotgunSlotAnchor.localPosition.y,
                sniperSlotAnchor.localPosition.y,
                heavySlotAnchor.localPosition.y,
                pistolSlotAnchor.localPosition.y
            };
        }

        /// <summary>
        /// combatInteraction_ is fetched with Get, while the auto-aim controller and player manager
        /// use TryGet and may stay null; the background's start position must be stored here before
        /// SetWeaponSlotsBackgroundPosition uses it.
        /// </summary>
        private void Start()
        {
            SingletonManager.Get(out combatInteraction_);
            SingletonManager.TryGet(out aimController_);
            SingletonManager.TryGet(out playerManager_);
            startBackgroundPos = slotsBackground.transform.localPosition;
            PlayerStatsModel.OnResurrectedWithModel += ResurrectedWithModel;
        }

        /// <summary>
        /// Drops the saved weapon when the local player respawns, so SelectSlotBeforePistol cannot
        /// restore a slot from the previous life.
        /// </summary>
        private void ResurrectedWithModel(PlayerStatsModel model)
        {
            if (model.IsMyPlayer)
            {
                _beforePistolWeapon = null;
            }
        }

        private void OnEnable()
        {
            Subscribe();
        }

        private void OnDisable()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Returns null for any type without an anchor, such as MELEE.
        /// </summary>
        public Transform GetWeaponAnchorByType(ArtikulSlotType type)
        {
            switch (type)
            {
                case ArtikulSlotType.AUTOMATIC:
                    return automaticSlotAnchor;
                case ArtikulSlotType.ROCKET_LAUNCHER:
                    return heavySlotAnchor;
                case ArtikulSlotType.PISTOL:
                    return pistolSlotAnchor;
                case ArtikulSlotType.SHOTGUN:
                    return shotgunSlotAnchor;
                case ArtikulSlotType.SNIPER:
                    return sniperSlotAnchor;
            }

            return null;
        }

        // Функция для выставления правильной высоты бэкграунду оружий.
        // Ресайзит спрайт и сдвигает его для корректного отображения, в случае когда оружий не 5  шт.
        void SetWeaponSlotsBackgroundHeight()
        {
            // With zero or one active non-pistol slot the background keeps its current size and
            // position.
            if (ActiveSlotsCount <= 1)
            {
                return;
            }

            // The first slot's widget height is used as the row height for every slot.
            var bounds = weaponSlotList[0].GetComponent<UIWidget>().height;

            // For example, rows 60 high with 3 active slots give a background 180 high.
            var backgroundHeight = bounds * ActiveSlotsCount;
            slotsBackground.height = backgroundHeight;
            SetWeaponSlotsBackgroundPosition(bounds);
        }

        void SetWeaponSlotsBackgroundPosition(int height)
        {
            // height / 2 is integer division done first; with height 60 and 3 active slots the
            // anchor is 30 * 2 = 60 and the new y is 60 - 81 + 17 = -4.
            var weaponBgAnchor = height / 2 * (ActiveSlotsCount - 1);
            var offsetBgAnchor = 17f;
            slotsBackground.transform.localPosition = new Vector3(startBackgroundPos.x, weaponBgAnchor - 81 + offsetBgAnchor, startBackgroundPos.z);
        }

        /// <summary>
        /// Counts active GameObjects and subtracts one, so it is -1 when none is active; the &lt;=
        /// 1 check in SetWeaponSlotsBackgroundHeight covers that.
        /// </summary>
        public int ActiveSlotsCount
        {
            get
            {
                // 1 потому что пистолет не считаем.
                var minActiveSlots = 1;
                var activeSlots = 0;
                foreach (var battleWeaponSlot in weaponSlotList)
                {
                    if (battleWeaponSlot.gameObject.activeSelf)
                        activeSlots++;
                }

                return activeSlots - minActiveSlots;
            }
        }

        /// <summary>
        /// Hold handler: flips every slot's toggle state, raises the tutorial hold event and opens
        /// the list.
        /// </summary>
        public void OnWeaponSlotSelectorPress()
        {
            foreach (var weaponSlot in weaponSlotList)
            {
                weaponSlot.SetToggleState();
            }

            selectorWasPressed = true;
            // The 0.25 s timer matches the slide tween length.
            var timer = new UnityTimer(.25f, shared: true);

            timer.Completeted += () => { selectorWasPressed = false; };

            TutorialController.ProcessEvent(TutorialEventType.BattlePlayerHoldWeaponButton);

            StartAnimation(State.Deploying);
        }

        private Vector3 startBackgroundPos;

        /// <summary>
        /// Tap handler: ignored while clicks are blocked; it collapses the list, then runs a
        /// selection pass and blocks further taps for 0.5 s unless OnMyPlayerHandItemSwitched lifts
        /// the block sooner.
        /// </summary>
        public void OnWeaponSlotSelectorPressCustom()
        {
            if (weaponSelector.BlockButtonClick)
            {
                return;
            }

            OnWeaponSlotSelectorRelease();

            _weaponSelectLog.Length = 0;

            // This overload returns true on failure. It keeps the current slot when that slot is
            // not empty (with none current, the melee item in hand, the first weapon slot that
            // holds a weapon).
            if (SelectWeaponLooped(out _selectChangeSlot))
            {
                Log.Error("[BattleWeaponSlots::OnWeaponSlotSelectorPressCustom] Select next weapon error!!! message: " + _weaponSelectLog.ToString());
                return;
            }

            weaponSelector.BlockButtonClick = true;
            var timer = new UnityTimer(.5f, shared: true);
            timer.Completeted += () => { weaponSelector.BlockButtonClick = false; };
        }

        /// <summary>
        /// Collapses the list and shows the out-of-ammo hint when the current weapon has neither
        /// clip nor reserve ammo and GetNextWeaponSlot still finds another weapon.
        /// </summary>
        public void OnWeaponSlotSelectorRelease()
        {
            StartAnimation(State.Collapsing);

            TutorialController.ProcessEvent(TutorialEventType.BattlePlayerReleaseWeaponButton);

            if (_currentBattleWeaponSlot != null && _currentBattleWeaponSlot.slotData.allAmmo == 0 &&
                _currentBattleWeaponSlot.slotData.ammo == 0 && GetNextWeaponSlot() != null)
            {
                TutorialController.ProcessEvent(TutorialEventType.BattlePlayerOutOfAllAmmo);
            }
        }

        // для отмены смены слота если во время выброа кнопки слота будет стреляние
        public void OnMyPlayerHandItemSwitched(int artikulId)
        {
            weaponSelector.BlockButtonClick = false;
        }

        /// <summary>
        /// Each slot looks up its data by (int)slotType; TryGetValue leaves slotData null for a
        /// missing key, which InitSlotUI treats as an empty slot. The background is resized only
        /// after every slot's active state is set, since ActiveSlotsCount reads it.
        /// </summary>
        public void UpdateSlots(NguiManager nguiManager, CatalogLoader<BattleHudCatalogItem> catalogLoader, Dictionary<int, SlotData> slots, SlotData selectedSlot)
        {
            for (int i = 0; i < weaponSlotList.Count; i++)
            {
                var weaponSlot = weaponSlotList[i];

                SlotData slotData;
                slots.TryGetValue((int)weaponSlot.slotType, out slotData);

                InitSlotUI(nguiManager, catalogLoader, weaponSlot, slotData, selectedSlot);
            }

            SetWeaponSlotsBackgroundHeight();
            StartAnimation(State.Collapsing);
        }

        /// <summary>
        /// With auto-change off it returns true when another weapon exists, after the tutorial
        /// hint, and otherwise takes the pistol and returns false. With auto-change on, the local
        /// success is true when a pass chose nothing, and the method returns true only when both
        /// passes fail yet leave a non-pistol slot in _selectChangeSlot.
        /// </summary>
        public bool OnOutOfAmmoAll(PersistanceUserSettings userSettings)
        {
            if (!userSettings.isUserAutoChangeWeapon)
            {
                if (GetNextWeaponSlot() != null)
                {
                    TutorialController.ProcessEvent(TutorialEventType.BattlePlayerOutOfAllAmmo);
                }
                else
                {
                    SelectPistol();
                    return false;
                }

                return true;
            }
            else
            {
                // First pass drops slots whose clip is empty, looking for a weapon that can fire
                // at once.
                var success = SelectWeaponLooped(FilterAmmoType.EmptyClipAmmo, null, null, out _selectChangeSlot);
                // A forced pistol fallback ends here with false; SelectPistol also saves the
                // current weapon so it can be restored later.
                if (_forceReload)
                {
                    _forceReload = false;
                    if (_selectChangeSlot != null)
                    {
                        Log.Info("[BattleWeaponSlots::OnOutOfAmmoAll] _selectChangeSlot is not null");
                        if (_selectChangeSlot.slotType == ArtikulSlotType.PISTOL)
                        {
                            Log.Info("[BattleWeaponSlots::OnOutOfAmmoAll] _selectChangeSlot is not null and we choose pistol");
                            SelectPistol();
                        }
                    }
                    else
                    {
                        Log.Error("[BattleWeaponSlots::OnOutOfAmmoAll] select change slot is null");
                    }

                    return false;
                }
                else
                {
                    if (success)
                    {
                        // Second pass keeps slots that still have reserve ammo, so a weapon that
                        // only needs reloading can be chosen.
                        success = SelectWeaponLooped(FilterAmmoType.EmptyAllAmmo, null, null, out _selectChangeSlot);
                        if (success)
                        {
                            if (_selectChangeSlot != null)
                            {
                                Log.Info("[BattleWeaponSlots::OnOutOfAmmoAll] _selectChangeSlot is not null");
                                return _selectChangeSlot.slotType != ArtikulSlotType.PISTOL;
                            }
                            else
                            {
                                Log.Error("[BattleWeaponSlots::OnOutOfAmmoAll] select change slot is null");
                                return false;
                            }
                        }
                        else
                        {
                            return success;
                        }
                    }
                    else
                    {
                        return success;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true at once with auto-change off or no auto-aim target. &amp;&amp; binds
        /// tighter than ||, so the early exit fires either when a reload-next mark is pending on an
        /// empty non-pistol weapon, or when the current weapon's reload_shots is at or below
        /// WEAPON_RELOAD_CHANGE_AMMO_LIMIT.
        /// </summary>
        public bool OnOutOfAmmoInClip(PersistanceUserSettings userSettings, AutoAimController autoAimController)
        {
            if (!userSettings.isUserAutoChangeWeapon || autoAimController == null || 
                autoAimController.targetForReductionAim == null)
            {
                return true;
            }
            else
            {
                var currentSlot = _currentBattleWeaponSlot.artikulData;
                if (_reloadNextWeapon && _currentBattleWeaponSlot != null && _currentBattleWeaponSlot.slotData.ammo == 0 &&
                    CurrentBattleWeaponSlot.slotType != ArtikulSlotType.PISTOL || 
                    (currentSlot != null && currentSlot.reload_shots <= ContentMap.GameConstants.WEAPON_RELOAD_CHANGE_AMMO_LIMIT))
                {
                    _reloadNextWeapon = false;
                    return true;
                }

                // The singleton is fetched again here rather than relying on the reference from
                // Start.
                SingletonManager.Get(out combatInteraction_);
                //проверяем что не смотрит наводка прицела на живого игрока
                if (combatInteraction_.LookingAt != LookingAt.Enemy)
                {
                    Log.Error("OnOutOfAmmoInClip return lookingat {0}", combatInteraction_.LookingAt);
                    if (_currentBattleWeaponSlot.slotType != ArtikulSlotType.PISTOL)
                    {
                        return true;
                    }
                    else
                    {
                        Log.Error("[BattleWeaponSlots::OnOutOfAmmoInClip] and also try to reload pistol");
                    }
                }

                // The current slot is excluded so the pass looks for another loaded weapon;
                // FilterSlots never excludes the pistol this way.
                var success = SelectWeaponLooped(FilterAmmoType.EmptyClipAmmo, _currentBattleWeaponSlot, null, out _selectChangeSlot);

                // After a forced pistol fallback the next clip-out call takes the early exit
                // above.
                if (_forceReload)
                {
                    _forceReload = false;
                    _reloadNextWeapon = true;
                    return true;
                }
                else
                {
                    if (success)
                    {
                        success = SelectWeaponLooped(FilterAmmoType.EmptyAllAmmo, _currentBattleWeaponSlot, null, out _selectChangeSlot);
                        return success;
                    }
                    else
                    {
                        return success;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the ammo labels of every non-empty slot.
        /// </summary>
        public void UpdateAmmoCount()
        {
            for (int i = 0; i < weaponSlotList.Count; i++)
            {
                var weaponSlot = weaponSlotList[i];

                if (weaponSlot.IsEmpty)
                    continue;

                weaponSlot.UpdateAmmo();
            }
        }

        /// <summary>
        /// Only non-empty slots move. DOKill stops earlier tweens first, so a fast press and
        /// release do not stack moves, and each slot fades to 0 when collapsing or 1 when deploying
        /// over 0.25 s.
        /// </summary>
        public void StartAnimation(State state)
        {
            SetBlockerDrochevaState(state == State.Deploying);
            _currentState = state;
            var isСollapsing = _currentState == State.Collapsing;

            var slotsList = weaponSlotList.Where(x => !x.IsEmpty).ToList();
            var slotCount = slotsList.Count;

            var targetAnchorsY = isСollapsing ? _listAnchorYCollapsing : _listAnchorYDeploing;

            for (int i = 0; i < slotCount; i++)
            {
                var weaponSlot = slotsList[i];

                weaponSlot.cacheTransform.DOKill();

                // A slot beyond the list's length takes index 0, which is how the single
                // collapsing height serves every slot.
                var anchorY = i < targetAnchorsY.Count ? targetAnchorsY[i] : targetAnchorsY[0];
                weaponSlot.cacheTransform.DOLocalMoveY(anchorY, 0.25f);

                DOTween.ToAlpha(() => weaponSlot.root.color,
                                x => weaponSlot.root.color = x,
                                isСollapsing ? 0 : 1, 0.25f);
            }

            var allss = DOTween.Sequence();

            allss.Insert(0f, DOTween.To(() => slotsBackground.alpha, x => slotsBackground.alpha = x, isСollapsing? 0f : 1f, 0.25f));
            OnAnimationComplete(state);
        }

        /// <summary>
        /// Caches the Collider on first use and does nothing if the GameObject has none.
        /// </summary>
        void SetBlockerDrochevaState(bool isActive)
        {
            if (_blockerDrocheva == null)
            {
                _blockerDrocheva = GetComponent<Collider>();
                if (_blockerDrocheva == null)
                    return;
            }

            _blockerDrocheva.enabled = isActive;
        }

        /// <summary>
        /// Unsubscribe walks the same list, so the list must not change while the component is
        /// enabled if every handler is to be removed.
        /// </summary>
        private void Subscribe()
        {
            for (int i = 0; i < weaponSlotList.Count; i++)
            {
                var weaponSlot = weaponSlotList[i];
                weaponSlot.OnSlotSelect += OnSlotSelected;
            }

            AmmoController.TookShot += HandleShot;
            PlayerStatsModel.OnDiedWithModel += HandleModelDeath;

            weaponSelector.Subscribe(weaponSlotList);
        }

        /// <summary>
        /// Reacts only to an enemy's death; if that enemy is a key in playersHitsEnemy and the
        /// pistol is in hand, it returns to the weapon used before the pistol. Later matches do
        /// nothing, because SelectSlotBeforePistol clears the saved slot.
        /// </summary>
        void HandleModelDeath(PlayerStatsModel model)
        {
            if (model.IsMyPlayer || model.InMyPlayerTeam || CurrentBattleWeaponSlot == null || combatInteraction_ == null)
                return;

            foreach (var enemy in combatInteraction_.playersHitsEnemy)
            {
                if (ReferenceEquals(model, enemy.Key))
                {
                    if (CurrentBattleWeaponSlot.slotType == ArtikulSlotType.PISTOL)
                    {
                        SelectSlotBeforePistol();
                    }
                }
            }
        }

        /// <summary>
        /// After a shot that leaves the weapon with no clip or reserve ammo and no auto-aim target,
        /// it waits 1 s and shows the out-of-ammo hint if the slot current at that moment is still
        /// empty and another weapon exists.
        /// </summary>
        void HandleShot()
        {
            if (_currentBattleWeaponSlot == null)
                return;

            if (_currentBattleWeaponSlot.slotData.allAmmo == 0 && _currentBattleWeaponSlot.slotData.ammo == 0)
            {
                if (aimController_ == null || aimController_.targetForReductionAim == null)
                {
                    var timer = new UnityTimer(1f, shared: true);
                    timer.Completeted += () =>
                    {
                        if (_currentBattleWeaponSlot.slotData.allAmmo == 0 && _currentBattleWeaponSlot.slotData.ammo == 0 &&
                            GetNextWeaponSlot() != null)
                        {
                            TutorialController.ProcessEvent(TutorialEventType.BattlePlayerOutOfAllAmmo);
                        }
                    };
                }
            }
        }

        private void Unsubscribe()
        {
            for (int i = 0; i < weaponSlotList.Count; i++)
            {
                var weaponSlot = weaponSlotList[i];
                weaponSlot.OnSlotSelect -= OnSlotSelected;
            }

            AmmoController.TookShot -= HandleShot;
            PlayerStatsModel.OnDiedWithModel -= HandleModelDeath;

            weaponSelector.Unsubscribe(weaponSlotList);
        }

        /// <summary>
        /// Saves the current slot, which may be null, before a forced selection, so
        /// SelectSlotBeforePistol can switch back.
        /// </summary>
        public void SelectPistol()
        {
            var slot = weaponSlotList.Find(data => data.slotType == ArtikulSlotType.PISTOL);
            _beforePistolWeapon = _currentBattleWeaponSlot;
            SelectSlot(slot, true);
        }

        /// <summary>
        /// Refills ammo through the player manager, which Start gets with TryGet, then
        /// force-selects the saved slot and forgets it.
        /// </summary>
        public void SelectSlotBeforePistol()
        {
            if (_beforePistolWeapon == null)
                return;

            playerManager_.entity.MyActionsController.AmmoController.FillAmmo();
            SelectSlot(_beforePistolWeapon, true);
            _beforePistolWeapon = null;
        }

        private void OnSlotSelected(WeaponSlot slot)
        {
            SelectSlot(slot as BattleWeaponSlot);
        }

        /// <summary>
        /// The pending _selectChangeSlot is cleared only when the new slot has clip ammo or the
        /// call is forced; the event is raised either way.
        /// </summary>
        private void SelectSlot(BattleWeaponSlot slot, bool force = false)
        {
            TutorialController.ProcessEvent(TutorialEventType.BattlePlayerChoseNewWeapon);

            weaponSelector.ActiveSelected = true;
            _currentBattleWeaponSlot = slot;
            if (slot.slotData != null)
            {
                if (slot.slotData.ammo > 0 || force)
                {
                    _selectChangeSlot = null;
                }
            }

            OnSlotSelect(slot.artikulData, slot.slotData);
        }

        /// <summary>
        /// Resolves the catalog entry from the slot's artikul id; TryGetValue leaves it null for an
        /// unknown id.
        /// </summary>
        private void InitSlotUI(NguiManager nguiManager, CatalogLoader<BattleHudCatalogItem> catalogLoader, BattleWeaponSlot weaponSlot, SlotData slotData, SlotData selectedSlotData)
        {
            ArtikulsEntries artikulData = null;

            if (slotData != null)
                GameEngineContentMap.Artikuls.TryGetValue((int)slotData.artikul, out artikulData);

            weaponSlot.artikulData = artikulData;
            weaponSlot.slotData = slotData;

            bool activate = true;

            if (weaponSlot.IsEmpty)
            {
                activate = false;
            }
            else
            {
                Log.Info(string.Format("[BattleWeaponSlots::InitSlotUI] Ammo: {0}; AllAmmo: {1}", slotData.ammo, slotData.allAmmo));
                switch (weaponSlot.slotType)
                {
                    // MELEE slots are cleared and hidden, so they never show in the HUD list.
                    case ArtikulSlotType.MELEE:
                        weaponSlot.artikulData = null;
                        weaponSlot.slotData = null;
                        activate = false;
                        break;

                    default:
                        // Hides the placeholder icon and queues the weapon icon for loading
                        // through the catalog loader.
                        weaponSlot.icon.gameObject.SetActive(false);
                        catalogLoader.Add(weaponSlot.widget, weaponSlot.image, catalogLoader.Check(artikulData.icon, artikulData.GetFullIconPath));
                        weaponSlot.UpdateAmmo();
                        break;
                }
            }

            weaponSlot.gameObject.SetActive(activate);

            // Matches by slot type and index using the local slotData, so a selected MELEE slot
            // still becomes current here even though its fields were just cleared.
            var toggled = selectedSlotData != null && slotData != null && selectedSlotData.slotType == slotData.slotType && selectedSlotData.index == slotData.index;
            weaponSlot.ResetToggle(toggled, true);

            if (toggled)
                _currentBattleWeaponSlot = weaponSlot;
        }

        private bool SelectWeaponLooped(out BattleWeaponSlot selectChangeSlot)
        {
            selectChangeSlot = null;
            _currentBattleWeaponSlot = _currentBattleWeaponSlot ?? weaponSlotList.FirstOrDefault(slot => !slot.IsEmpty);
            if (_currentBattleWeaponSlot != null && !_currentBattleWeaponSlot.IsEmpty)
            {
                selectChangeSlot = _currentBattleWeaponSlot;
                selectChangeSlot.ResetToggle(true, true);
                return false;
            }

            // FilterAmmoType.None drops no slot for ammo, so this pass ranks every non-empty slot.
            return SelectWeaponLooped(FilterAmmoType.None, null, _weaponSelectLog, out selectChangeSlot);
        }

        /// <summary>
        /// Reports the weapon a switch would pick, without selecting it: slots with neither clip
        /// nor reserve ammo are skipped, the pistol is never returned, and null means nothing other
        /// than the current slot qualifies.
        /// </summary>
        public BattleWeaponSlot GetNextWeaponSlot()
        {
            var slotManager = SingletonManager.Get<SlotManager>();

            BattleWeaponSlot nextSlot = null;

            if (slotManager.SelectedSlot.index + 1 == 3)
            {
                var automaticSlot = weaponSlotList.First(slot => slot.slotType == ArtikulSlotType.AUTOMATIC);
                if (automaticSlot != null)
                {
                    nextSlot = automaticSlot;
                }
            }

            _filteredWeaponSlotList.Clear();

            for (int i = 0; i < weaponSlotList.Count; i++)
            {
                var slot = weaponSlotList[i];

                if (slot.IsEmpty)
                    continue;

                bool nextSlotFilterData = false;

                nextSlotFilterData = slot.slotData.ammo == 0;
                nextSlotFilterData &= slot.slotData.allAmmo == 0;

                if (nextSlotFilterData)
                    continue;

                _filteredWeaponSlotList.Add(slot);
            }

            // The sniper is set aside and stays a candidate only if its clip is loaded.
            var sniperSlot = _filteredWeaponSlotList.FirstOrDefault(data => data.slotType == ArtikulSlotType.SNIPER);
            if (sniperSlot != null)
            {
                _filteredWeaponSlotList.Remove(sniperSlot);
                sniperSlot = sniperSlot.slotData.ammo != 0 ? sniperSlot : null;
            }

            // With nothing but the sniper left, the result is null.
            if (_filteredWeaponSlotList.Count == 0)
            {
                if (sniperSlot != null)
                {
                    nextSlot = sniperSlot;
                }

                return null;
            }

            var pistolSlot = _filteredWeaponSlotList.FirstOrDefault(data => data.slotType == ArtikulSlotType.PISTOL);
            if (pistolSlot != null)
            {
                _filteredWeaponSlotList.Remove(pistolSlot);
            }

            // Ranks by rating; for ratings 5, 5 and 3 only the two rated 5 stay, then the higher
            // clip count wins, then the first type in _filterWeaponSlotList, and the sniper last.
            _filteredWeaponSlotList = _filteredWeaponSlotList.OrderByDescending(data => data.artikulData.rating).ToList();

            if (_filteredWeaponSlotList.Count > 1)
            {
                var firstSlot = _filteredWeaponSlotList[0];
                _filteredWeaponSlotList = _filteredWeaponSlotList.Where(data => data.artikulData.rating == firstSlot.artikulData.rating).ToList();
                if (_filteredWeaponSlotList.Count > 1)
                {
                    _filteredWeaponSlotList = _filteredWeaponSlotList.OrderByDescending(data => data.slotData.ammo).ToList();

                    firstSlot = _filteredWeaponSlotList[0];

                    _filteredWeaponSlotList = _filteredWeaponSlotList.Where(data => data.slotData.ammo == firstSlot.slotData.ammo).ToList();
                    if (_filteredWeaponSlotList.Count > 1)
                    {
                        int count2 = _filterWeaponSlotList.Count;
                        for (int i = 0; i < count2; i++)
                        {
                            nextSlot = _filteredWeaponSlotList.Find(data => data.slotType == _filterWeaponSlotList[i]);
                            if (nextSlot != null)
                                break;
                        }

                        if (nextSlot == null)
                        {
                            if (sniperSlot != null)
                            {
                                nextSlot = sniperSlot;
                            }
                        }
                    }
                    else
                    {
                        nextSlot = firstSlot;
                    }
                }
                else
                {
                    nextSlot = firstSlot;
                } 
            }
            else
            {
                if (_filteredWeaponSlotList.Count == 0)
                {
                    return null;
                }

                nextSlot = _filteredWeaponSlotList[0];
            }
           

            // A winner that is already current gives null, meaning no switch.
            if (nextSlot == _currentBattleWeaponSlot)
            {
                return null;
            }

            return nextSlot;
        }

        /// <summary>
        /// Rebuilds the scratch list from non-empty slots; excludeSlot is skipped unless it is the
        /// pistol.
        /// </summary>
        private void FilterSlots(FilterAmmoType filterExcludeWeapon, BattleWeaponSlot excludeSlot)
        {
            _filteredWeaponSlotList.Clear();

            for (int i = 0; i < weaponSlotList.Count; i++)
            {
                var slot = weaponSlotList[i];

                if (slot.IsEmpty)
                    continue;

                if (excludeSlot != null && slot == excludeSlot && excludeSlot.slotType != ArtikulSlotType.PISTOL)
                    continue;

                var filterData = false;

                if ((filterExcludeWeapon & FilterAmmoType.EmptyClipAmmo) == FilterAmmoType.EmptyClipAmmo)
                {
                    filterData = slot.slotData.ammo == 0;
                }

                // This flag only narrows the clip test; filterData starts false, so
                // EmptyBackpackAmmo on its own drops nothing.
                if ((filterExcludeWeapon & FilterAmmoType.EmptyBackpackAmmo) == FilterAmmoType.EmptyBackpackAmmo)
                {
                    filterData &= slot.slotData.allAmmo == 0;
                }

                if (filterData)
                {
                    continue;
                }
                _filteredWeaponSlotList.Add(slot);
            }
        }

        /// <summary>
        /// Returns to the saved weapon when the pistol is in hand and the saved weapon still has
        /// reserve ammo; the selection is not forced, and _reloadNextWeapon marks the weapon for a
        /// reload.
        /// </summary>
        private bool SelectBeforePistolWeapon()
        {
            if (_beforePistolWeapon != null && _beforePistolWeapon.slotData.allAmmo > 0 &&
                    CurrentBattleWeaponSlot.slotType == ArtikulSlotType.PISTOL && _beforePistolWeapon.slotData.allAmmo > 0)
            {
                playerManager_.entity.MyActionsController.AmmoController.FillAmmo();
                SelectSlot(_beforePistolWeapon);
                _beforePistolWeapon = null;
                _reloadNextWeapon = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// When the current weapon has reserve but an empty clip and the selected type is not
        /// PISTOL, it switches to the pistol and saves the current weapon. Otherwise it removes the
        /// pistol from the scratch list so ranking cannot pick it, but still hands it out as the
        /// fallback.
        /// </summary>
        private bool SelectPistolSafe(out BattleWeaponSlot pistolSlot, ArtikulSlotType currentSlotType)
        {
            pistolSlot = weaponSlotList.FirstOrDefault(data => data.slotType == ArtikulSlotType.PISTOL);
            if (pistolSlot != null && CurrentBattleWeaponSlot.slotData.allAmmo > 0 && CurrentBattleWeaponSlot.slotData.ammo == 0 &&
                currentSlotType != ArtikulSlotType.PISTOL)
            {
                _beforePistolWeapon = _currentBattleWeaponSlot;
                SelectSlot(pistolSlot);
                return true;
            }

            if (pistolSlot != null)
            {
                _filteredWeaponSlotList.Remove(pistolSlot);
            }

            return false;
        }

        /// <summary>
        /// Same sniper rule as GetNextWeaponSlot: removed from the scratch list and returned only
        /// with a loaded clip.
        /// </summary>
        private void SelectSniperSafe(out BattleWeaponSlot sniperSlot)
        {
            sniperSlot = _filteredWeaponSlotList.FirstOrDefault(data => data.slotType == ArtikulSlotType.SNIPER);
            if (sniperSlot != null)
            {
                _filteredWeaponSlotList.Remove(sniperSlot);
                sniperSlot = sniperSlot.slotData.ammo != 0 ? sniperSlot : null;
            }
        }

        /// <summary>
        /// Returns false when a slot was chosen or switched to and true when nothing could be
        /// chosen. The current slot is first brought in line with SlotManager's selected index plus
        /// one cast to ArtikulSlotType, then the rules run in order: return from the pistol, pistol
        /// fallback, sniper set aside, ranking.
        /// </summary>
        private bool SelectWeaponLooped(FilterAmmoType filterExcludeWeapon, BattleWeaponSlot excludeSlot, StringBuilder messageLog, out BattleWeaponSlot selectChangeSlot)
        {
            selectChangeSlot = null;
            var slotManager = SingletonManager.Get<SlotManager>();
            var currentSelectSlot = (ArtikulSlotType)(slotManager.SelectedSlot.index + 1);
            if (currentSelectSlot != CurrentBattleWeaponSlot.slotType)
            {
                var currentSlot = weaponSlotList.Find(data => data.slotType == currentSelectSlot);
                if (currentSlot != null)
                    _currentBattleWeaponSlot = currentSlot;
            }

            // Ammo is refilled whenever a pass starts with the pistol selected.
            if(currentSelectSlot == ArtikulSlotType.PISTOL)
            {
                playerManager_.entity.MyActionsController.AmmoController.FillAmmo();
            }

            _reloadNextWeapon = false;

            if (currentSelectSlot == ArtikulSlotType.MELEE)
            {
                var automaticSlot = weaponSlotList.First(slot => slot.slotType == ArtikulSlotType.AUTOMATIC);
                if (automaticSlot != null)
                {
                    // Starting value of the out parameter for MELEE; later steps replace it
                    // whenever they pick a slot.
                    selectChangeSlot = automaticSlot;
                }
            }

            FilterSlots(filterExcludeWeapon, excludeSlot);

            if (currentSelectSlot == ArtikulSlotType.PISTOL)
            {
                if (SelectBeforePistolWeapon())
                {
                    return false;
                }
            }

            BattleWeaponSlot pistolSlot = null;
            if (SelectPistolSafe(out pistolSlot, currentSelectSlot))
            {
                return false;
            }

            BattleWeaponSlot sniperSlot = null;
            SelectSniperSafe(out sniperSlot);

            // No ranked candidate: a loaded sniper wins, otherwise a non-pistol weapon falls back
            // to the pistol with _forceReload set, and with the pistol already in hand the pass
            // fails.
            if (_filteredWeaponSlotList.Count == 0)
            {
                if (sniperSlot != null)
                {
                    selectChangeSlot = sniperSlot;
                    selectChangeSlot.ResetToggle(true, true);
                    return false;
                }

                if (CurrentBattleWeaponSlot.slotType != ArtikulSlotType.PISTOL)
                {
                    selectChangeSlot = pistolSlot;
                    selectChangeSlot.ResetToggle(true, true);
                    _forceReload = true;
                }
                else
                {
                    return true;
                }
                return false;
            }

            _filteredWeaponSlotList = _filteredWeaponSlotList.OrderByDescending(data => data.artikulData.rating).ToList();

            if (_filteredWeaponSlotList.Count > 1)
            {
                var firstSlot = _filteredWeaponSlotList[0];
              _filteredWeaponSlotList = _filteredWeaponSlotList.Where(data => data.artikulData.rating == firstSlot.artikulData.rating).ToList();
                if (_filteredWeaponSlotList.Count > 1)
                {
                    _filteredWeaponSlotList = _filteredWeaponSlotList.OrderByDescending(data => data.slotData.ammo).ToList();

                    firstSlot = _filteredWeaponSlotList[0];

                    _filteredWeaponSlotList = _filteredWeaponSlotList.Where(data => data.slotData.ammo == firstSlot.slotData.ammo).ToList();
                    if (_filteredWeaponSlotList.Count > 1)
                    {
                        var count2 = _filterWeaponSlotList.Count;
                        for (int i = 0; i < count2; i++)
                        {
                            selectChangeSlot = _filteredWeaponSlotList.Find(data => data.slotType == _filterWeaponSlotList[i]);
                            if (selectChangeSlot != null)
                                break;
                        }

                        if (selectChangeSlot == null)
                        {
                            if (sniperSlot != null)
                            {
                                selectChangeSlot = sniperSlot;
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        selectChangeSlot = firstSlot;
                    }
                }
                else
                {
                    selectChangeSlot = firstSlot;
                }
            }
            else
            {
                selectChangeSlot = _filteredWeaponSlotList[0];
            }

            // The chosen slot is only toggled on in the HUD here; SelectSlot and the OnSlotSelect
            // event are not called on this path.
            selectChangeSlot.ResetToggle(true, true);

            return false;
        }
    }
}
