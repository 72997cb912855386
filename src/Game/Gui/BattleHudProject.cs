/*
 * Builds and drives the in-battle HUD: it instantiates an NGUI prefab whose
 * BattleHudProjectHierarhy component holds the melee, weapon and action slot groups, and registers
 * them with the HUD state switcher. Resubscribe must run before the Battle state is first
 * selected, because it fetches the managers that Subscribe and Update use. Each time the switcher
 * enters Battle, the HUD rebuilds _mapPanelSlots, a map from artikul slot type to the player's
 * panel slot. The slot widgets, fire, zoom and reload buttons and the grenade auto-refill logic
 * all read that map. Leaving Battle detaches every handler, and Dispose also destroys the prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Logic;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using EvriNex.Windows;
using CraftyVoxelEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;

namespace Game.Gui {

	/// <summary>
	/// Reads player slots, artikul content and broadcaster events, and turns slot and action-button
	/// input into SlotManager selections and broadcaster sends.
	/// </summary>
	public sealed class BattleHudProject	: HeadUpDisplay, IPlayerControlsHud {
		private const string _actionFireWeaponMeleeSpriteName = "hud_icon_shoot";
		private const string _actionFireBuildMeleeSpriteName = "hud_icon_build";
		//--------------------------------------
		//				Public
		//--------------------------------------
		#region Public
		public BattleHudProject()
		{
			// InitUI runs first so that _root and the joystick exist before OnHudSwitched can
			// touch them.
			InitUI();			
			hudStateSwitcher.Changed += OnHudSwitched;
		}

		public BattleHudProjectHierarhy root
		{
			get { 
				return _root;
			}
		}

		public ProjectJoystickController joystick
		{
			get { return _moveJoystickController; }
		}

		public BattleConsumeSlot AidConsumeSlot
		{
			get { return _root.actionSlots.aidSlot; }
		}

		public BattleConsumeSlot GrenadeConsumeSlot
		{
			get { return _root.actionSlots.grenadeSlot; }
		}

		public BattleWeaponSelector WeaponSelectorSlot
		{
			get { return _root.weaponSlots.weaponSelector; }
		}

		public BattleWeaponSlot NextWeaponSlot
		{
			get { return _root.weaponSlots.GetNextWeaponSlot(); }
		}

		public BattleWeaponSlot CurrentWeaponSlot
		{
			get { return _root.weaponSlots.CurrentBattleWeaponSlot; }
		}

		public BattleActionSlot ReloadSlot
		{
			get { return _root.actionSlots.reloadSlot; }
		}

		public bool IsVisible
		{
			get { return _isVisible; }
		}

		public override void Resubscribe()
		{
			
			// Get is used for the managers that Subscribe and the update methods dereference
			// without null checks. The TryGet group below may leave its fields null.
			SingletonManager.Get(out _windowsManager);
			SingletonManager.Get(out _inputManager);
			SingletonManager.Get(out _slotManager);
			SingletonManager.Get(out _nguiManager);
			SingletonManager.Get(out _hudBroadcaster);
			SingletonManager.Get(out _myPlayerManager);
			SingletonManager.Get(out _voxelAccess);
			PersistanceManager.Get(out _userSettings);
			SingletonManager.TryGet(out _autoAimController);
			SingletonManager.TryGet(out _consumableController);
			SingletonManager.TryGet(out _meleeAttackController);
			SingletonManager.TryGet(out combatInteraction_);

			// Clearing before subscribing leaves the joystick with a single subscription, even
			// when Resubscribe runs more than once.
			_moveJoystickController.Clear();
			_moveJoystickController.Subscribe();
		}

		public override void Dispose()
		{
			// UnSubscribe runs before ReleaseUI because it detaches handlers from _root's slot
			// groups, which ReleaseUI destroys.
			UnSubscribe();
			ReleaseUI();
		}

		public void ForceUpdate()
		{
			Update();
		}
		#endregion
		//--------------------------------------
		//				Private
		//--------------------------------------
		#region Private
		private void InitUI()
		{
			Log.Info("[BattleHudProject] InitUI");

			// The prefab is parented under the NGUI UI root. The switcher then shows or hides this
			// object, the joystick and the menu button independently by HudControlsType.
			_root = prefabsManager.InstantiateIn<BattleHudProjectHierarhy>("UIBattleHudProject", nguiManager.UiRoot.transform);

			hudStateSwitcher.Register((long) HudControlsType.Battle, _root);

			_moveJoystickController = new ProjectJoystickController();
			hudStateSwitcher.Register((long) HudControlsType.Joystick, _moveJoystickController.gameObject);

			// Menu
			hudStateSwitcher.Register((long) HudControlsType.Menu, _root.menuButton);
			ButtonSet.Up(_root.menuButton, OnMenuClick, ButtonSetGroup.HudOnly, true);

			// Melee slot melee attack progress bar
			_root.actionSlots.meleeAttackSlotWidget = _root.actionSlots.meleeAttackSlot.GetComponent<UIWidget>();
			// The melee attack slot starts invisible. Only OnMeleeAttackButtonActive raises its
			// alpha to 1.
			_root.actionSlots.meleeAttackSlotWidget.alpha = 0;

			_catalogLoader = new CatalogLoader<BattleHudCatalogItem>();
		}

		private void ReleaseUI()
		{
			Log.Info("[BattleHudProject] ReleaseUI");

			_moveJoystickController.Clear();

			_catalogLoader.Unload();
			_catalogLoader.Items.Clear();

			GameObject.Destroy(_root.gameObject);
		}

		private void OnHudSwitched()
		{
			// Becoming Battle always rebuilds, and subscribes if the HUD was hidden. Leaving
			// unsubscribes only if the HUD was visible, which keeps the two paired.
			if (hudStateSwitcher.SelectedType.Contains(HudControlsType.Battle))
			{
				// Update runs on every entry into Battle, so the slots reflect inventory changes
				// made while the HUD was hidden.
				Update();
				if (!_isVisible)
				{
					Subscribe();
				}
				_isVisible = true;

				joystick.SetMoveShiftTouch();
			}
			else
			{
				if (_isVisible)
				{
					Log.Info("[BattleHudProject::OnHudSwitched] UnSubscribe");
					UnSubscribe();
				}
				_isVisible = false;
			}
		}

		/// <summary>
		/// Attaches to the slot groups, the HUD broadcaster, SlotLogic's events, input, the slot
		/// manager, the local player's action handler and model, and the melee attack controller.
		/// Each += has a matching -= in UnSubscribe, and OnHudSwitched's _isVisible flag keeps the
		/// two calls paired.
		/// </summary>
		private void Subscribe()
		{
			_root.meleeSlots.OnSlotSelect += OnMeleeSlotSelected;
			_root.weaponSlots.OnSlotSelect += OnWeaponSlotSelected;
			_root.actionSlots.OnConsumableSlotClicked += OnConsumableSlotClicked;
			_root.actionSlots.OnActionSlotPress += OnActionSlotPress;
			_root.actionSlots.OnActionSlotRelease += OnActionSlotRelease;
			_root.actionSlots.OnGrenadeSlotEmpty += OnGrenadeSlotEmpty;

			_hudBroadcaster.OnMyPlayerHandItemSwitched += _root.weaponSlots.OnMyPlayerHandItemSwitched;
			_hudBroadcaster.OnMyPlayerHandItemSwitched += _root.meleeSlots.OnMyPlayerHandItemSwitched;
			_hudBroadcaster.OnMyPlayerHandItemSwitched += UpdateReloadSlot;
			_hudBroadcaster.OnMeleeSlotClickAgain += _root.weaponSlots.OnWeaponSlotSelectorPressCustom;
			_hudBroadcaster.OnActionChanged += OnPlayerActionChanged;
			_hudBroadcaster.OnZoomScopeChanged += OnZoomScopeChanged;
			_hudBroadcaster.OnActiveSlotChanged += OnActiveSlotChanged;
			_hudBroadcaster.OnMeleeAttackButtonActive += OnMeleeAttackButtonActive;

			SlotLogic.AnySlotUpdated += AnySlotUpdated;
			SlotLogic.AnySlotChanged += AnySlotChanged;

			_inputManager.ButtonPressed += OnButtonPressed;
			
			_slotManager.OnUpdatePlayerPanelSlotBeforeClear += OnUpdatePlayerPanelSlotBeforeClear;
			// The handler is attached to the player entity current at this moment. If that entity
			// is replaced while the HUD is visible, the old one keeps the subscription.
			_myPlayerManager.entity.Controller.ActionsHandler.ReductionAimStateChanged += OnReductionAimStateChanged;
			_myPlayerManager.entity.Controller.ActionsHandler.IsPossibleReload += OnPossibleReload;
			_myPlayerManager.entity.Controller.ActionsHandler.ReloadingComplete += OnReloadingComplete;

			_myPlayerManager.model.OnSkillEffectsReceived += HandleSkillEffectsReceiving;

			_meleeAttackController.OnMeleeAttackProcessingChange += OnMeleeAttackProcessingChange;
		}

		private void UnSubscribe()
		{
			// Unloading the catalog here also frees the slot icons while the HUD is hidden. The
			// next Update reloads them.
			if (_catalogLoader != null)
			{
				_catalogLoader.Unload();
				_catalogLoader.Items.Clear();
			}

			_root.meleeSlots.OnSlotSelect -= OnMeleeSlotSelected;
			_root.weaponSlots.OnSlotSelect -= OnWeaponSlotSelected;
			_root.actionSlots.OnConsumableSlotClicked -= OnConsumableSlotClicked;
			_root.actionSlots.OnActionSlotPress -= OnActionSlotPress;
			_root.actionSlots.OnActionSlotRelease -= OnActionSlotRelease;
			_root.actionSlots.OnGrenadeSlotEmpty -= OnGrenadeSlotEmpty;

			_hudBroadcaster.OnMyPlayerHandItemSwitched -= _root.weaponSlots.OnMyPlayerHandItemSwitched;
			_hudBroadcaster.OnMyPlayerHandItemSwitched -= _root.meleeSlots.OnMyPlayerHandItemSwitched;
			_hudBroadcaster.OnMyPlayerHandItemSwitched -= UpdateReloadSlot;
			_hudBroadcaster.OnMeleeSlotClickAgain -= _root.weaponSlots.OnWeaponSlotSelectorPressCustom;
			_hudBroadcaster.OnActionChanged -= OnPlayerActionChanged;
			_hudBroadcaster.OnZoomScopeChanged -= OnZoomScopeChanged;
			_hudBroadcaster.OnActiveSlotChanged -= OnActiveSlotChanged;
			_hudBroadcaster.OnMeleeAttackButtonActive -= OnMeleeAttackButtonActive;

			SlotLogic.AnySlotUpdated -= AnySlotUpdated;
			SlotLogic.AnySlotChanged -= AnySlotChanged;

			_inputManager.ButtonPressed -= OnButtonPressed;
			_slotManager.OnUpdatePlayerPanelSlotBeforeClear -= OnUpdatePlayerPanelSlotBeforeClear;
			_myPlayerManager.entity.Controller.ActionsHandler.ReductionAimStateChanged -= OnReductionAimStateChanged;
			_myPlayerManager.entity.Controller.ActionsHandler.IsPossibleReload -= OnPossibleReload;
			_myPlayerManager.entity.Controller.ActionsHandler.ReloadingComplete -= OnReloadingComplete;

			_myPlayerManager.model.OnSkillEffectsReceived -= HandleSkillEffectsReceiving;
			// Skill effects stop arriving once unsubscribed, so the container is hidden to avoid
			// leaving stale effects on screen.
			_root.skillFXContainer.Hide();

			if (_meleeAttackController != null)
			{
				_meleeAttackController.OnMeleeAttackProcessingChange -= OnMeleeAttackProcessingChange;
			}
		}

		private void OnPlayerActionChanged(int playerAction)
		{
			// Only action codes 0, 5 and 6 are handled; every other code is ignored. Codes 0 and 6
			// refresh all three ammo counters, and 5 runs the out-of-ammo check.
			switch (playerAction)
			{
				case 0:
				case 6:
				{
					_root.meleeSlots.UpdateAmmoCount();
					_root.weaponSlots.UpdateAmmoCount();
					_root.actionSlots.UpdateAmmoCount(_slotManager.SelectedSlot, _selectedArtikulData);
				}
				break;

				case 5:
				{
					// The notice is shown only when OnOutOfAmmoAll returns true.
					if (_root.weaponSlots.OnOutOfAmmoAll(_userSettings))
					{
						// Notice - We Are Out Of Ammo!
						MessageBroadcaster.ReportInfo(Localisations.Get("Battle_Messages_OutOfAmmo"));
					}
				}
				break;
			}
		}

		private bool OnPossibleReload()
		{
			// The result goes back to the action handler through its IsPossibleReload callback, so
			// the weapon slots decide whether a reload may start.
			var hasBulletsInMagazine = _root.weaponSlots.OnOutOfAmmoInClip(_userSettings, _autoAimController);
			return hasBulletsInMagazine;
		}

		private void OnReloadingComplete()
		{
			_root.actionSlots.UpdateAmmoCount(_slotManager.SelectedSlot, _selectedArtikulData);
		}

		private void OnZoomScopeChanged(BoolEventArguments obj)
		{
			if (_selectedArtikulData == null)
			{
				return;
			}
			_root.actionSlots.fireSlot.UpdateSlot(_selectedArtikulData);
			SetButtonZoomVFX(obj.Value);
		}

		private void AnySlotUpdated(SlotData slotData)
		{
			Update(slotData);
		}

		private void AnySlotChanged()
		{
			ForceUpdate();
		}

		private void OnButtonPressed(object sender, InputEventArgs e)
		{
			if (_root.actionSlots.zoomSlot.gameObject.activeSelf
				&& (e.keyCode == KeyCode.Z))
			{
				OnActionSlotPress(BattleActionSlots.ActionType.Zoom);
			}
		}

		private void OnActiveSlotChanged(int artikulSlotType, ArtikulsEntries artikul)
		{
			// A repeat event for the same artikul id changes nothing. This keeps the zoom, reload
			// and fire slots from rebuilding, and the fire slot from re-running its selection
			// visuals.
			if (_selectedArtikulData != null && _selectedArtikulData.id == artikul.id )
			{
				return;
			}

			_selectedArtikulData = artikul;
			UpdateZoomSlot();
			UpdateReloadSlot(artikul.id);
			UpdateFireSlot();
			_root.actionSlots.UpdateAmmoCount(_slotManager.SelectedSlot, _selectedArtikulData);
		}

		private void OnMeleeAttackButtonActive(BoolEventArguments arg)
		{
			// Alpha, rather than SetActive, hides the slot, so its GameObject stays active.
			_root.actionSlots.meleeAttackSlotWidget.alpha = arg.Value ? 1 : 0;
		}

		private void OnMeleeAttackProcessingChange(bool isProcessing)
		{
			// UpdateFireSlot reads this flag, so a MELEE item does not reset the melee/build
			// visuals in the middle of an attack.
			_isMeleeAttackProcessing = isProcessing;
		}

		private void OnUpdatePlayerPanelSlotBeforeClear(object sender, UpdatePlayerPanelSlotArgs args)
		{
			// Blocks are tried in order BLOCK_1, BLOCK_2, BLOCK_3, and the first one with a
			// positive count is selected. If none qualify, the out-of-blocks notice is shown and
			// the AUTOMATIC slot, where there is one, is selected instead.
			var itemsToCheck = new List<ArtikulSlotType>() { ArtikulSlotType.BLOCK_1, ArtikulSlotType.BLOCK_2, ArtikulSlotType.BLOCK_3 };
			foreach (var item in itemsToCheck)
			{
				// The indexer requires all three BLOCK keys to exist. UpdateMeleeSlots makes sure
				// of this by adding null entries for missing blocks.
				var blockData = _mapPanelSlots[(int) item];
				if (blockData != null && !blockData.IsEmpty && blockData.count > 0)
				{
					_slotManager.SelectSlot(blockData, false);
					return;
				}
			}

			// Notice - We Are Out Of Blocks!
			MessageBroadcaster.ReportInfo(Localisations.Get("Battle_Messages_OutOfBlocks"));
			// TryGetValue is used here because no code path guarantees an AUTOMATIC entry.
			if (_mapPanelSlots.TryGetValue((int) ArtikulSlotType.AUTOMATIC, out var automaticSlot))
			{
				_slotManager.SelectSlot(automaticSlot, false);
			}
		}

		private void OnMenuClick()
		{
			// When the player model's uiAction is 1, the menu button does nothing.
			if (_myPlayerManager.model.uiAction == 1)
			{
				return;
			}

			_windowsManager.ToggleWindow<SettingsBattleWindowProject>();
		}

		private void OnReductionAimStateChanged(bool isAttacking, float progress, float time)
		{
			_root.actionSlots.fireSlot.OnReductionAimStateChanged(isAttacking, progress, time);
		}

		private void HandleSkillEffectsReceiving(int[] skillIds)
		{
			_root.skillFXContainer.SetSkillsFX(skillIds);
		}

		private void Update()
		{
			// The catalog's item list is cleared first, and the three slot updates receive
			// _catalogLoader before Load runs. LoadContent therefore acts on whatever they
			// register during this pass.
			ClearContent();
			GenerateMapSlots();
			UpdateMeleeSlots();
			UpdateWeaponSlots();
			UpdateActionSlots();
			LoadContent();
		}

		private void Update(SlotData slotData)
		{
			GenerateMapSlots();
			// Only non-empty slots of type 'p' (the same key GenerateMapSlots reads from
			// SlotManager.slots) go on to a partial refresh. Any other slot still causes the full
			// map rebuild above.
			if (slotData == null || slotData.IsEmpty || slotData.slotType != 'p')
			{
				return;
			}

			ArtikulsEntries artikulData = null;
			if (!GameEngineContentMap.Artikuls.TryGetValue((int) slotData.artikul, out artikulData))
			{
				return;
			}

			// The updated slot replaces whichever slot of the same artikul type GenerateMapSlots
			// picked first. This way the group refreshed below shows the slot that changed.
			if (!_mapPanelSlots.ContainsKey(artikulData.artikul_slot_type))
			{
				_mapPanelSlots.Add(artikulData.artikul_slot_type, slotData);
			}
			else
			{
				_mapPanelSlots[artikulData.artikul_slot_type] = slotData;
			}

			// Only the group that owns this slot type is rebuilt. For example, a SNIPER artikul
			// rebuilds only the weapon slots. Types not listed here just log a warning.
			switch ((ArtikulSlotType) artikulData.artikul_slot_type)
			{
					case ArtikulSlotType.MELEE:
					case ArtikulSlotType.BLOCK_1:
					case ArtikulSlotType.BLOCK_2:
					case ArtikulSlotType.BLOCK_3:
						UpdateMeleeSlots();
						break;
					case ArtikulSlotType.AUTOMATIC:
					case ArtikulSlotType.SNIPER:
					case ArtikulSlotType.MACHINE_GUN:
					case ArtikulSlotType.ROCKET_LAUNCHER:
					case ArtikulSlotType.PISTOL:
					case ArtikulSlotType.SHOTGUN:
						UpdateWeaponSlots();
						break;
					case ArtikulSlotType.GRENADE:
					case ArtikulSlotType.AID_KIT:
						UpdateActionSlots();
						break;
					default:
						Log.Warning("[BattleHudProject::Update] Update logic for slot:{0}, artikulId:{1} not define", slotData.slotType, artikulData.id);
						break;
			}

			// The ammo counters are refreshed even after the warning branch.
			_root.meleeSlots.UpdateAmmoCount();
			_root.weaponSlots.UpdateAmmoCount();
			_root.actionSlots.UpdateAmmoCount(_slotManager.SelectedSlot, _selectedArtikulData);
		}

		private void ClearContent()
		{
			_catalogLoader.Items.Clear();
		}

		private void LoadContent()
		{
			_catalogLoader.Load();
		}

		private void GenerateMapSlots()
		{
			ArtikulsEntries artikulData = null;
			// If the selected slot is null, empty, or its artikul is missing from the content map,
			// _selectedArtikulData becomes null. That value makes UpdateFireSlot and
			// OnZoomScopeChanged return early.
			SlotData slotData = _slotManager.SelectedSlot;
			if (slotData != null && !slotData.IsEmpty)
			{
				GameEngineContentMap.Artikuls.TryGetValue((int) slotData.artikul, out artikulData);
			}
			_selectedArtikulData = artikulData;

			// The map is rebuilt from scratch each call. Empty slots and slots with unknown
			// artikuls are skipped.
			List<SlotData> playerSlots = _slotManager.slots['p'];
			_mapPanelSlots.Clear();
			for (int i = 0; i < playerSlots.Count; i++)
			{
				slotData = playerSlots[i];
				if (slotData.IsEmpty)
				{
					continue;
				}

				artikulData = null;
				if (!GameEngineContentMap.Artikuls.TryGetValue((int)slotData.artikul, out artikulData))
				{
					continue;
				}

				// The first panel slot of a given type wins. For example, if 'p' slots 1 and 4
				// both hold PISTOL artikuls, slot 1 is mapped.
				if (_mapPanelSlots.ContainsKey(artikulData.artikul_slot_type))
				{
					continue;
				}
				_mapPanelSlots.Add(artikulData.artikul_slot_type, slotData);
			}

			// The grenade count is re-read on every rebuild, which can arm the reselect flag.
			CheckForThisTypeGrenadeInInventory();
		}

		// добавление пустых слотов в массив
		private void GenerateMapSlotsCustom(ArtikulSlotType slotType)
		{
			// Ensures the map has the given key. The key maps to null when the slot is missing, or
			// when its artikul is 0 or its count is 0. For example, a BLOCK_2 slot with count 0
			// becomes null, so widgets and OnUpdatePlayerPanelSlotBeforeClear treat it as empty.
			int slotTypeCustom = (int)slotType;
			if (_mapPanelSlots.ContainsKey(slotTypeCustom))
			{
				SlotData data = _mapPanelSlots[slotTypeCustom];
				if (data != null)
				{
					if (data.artikul == 0 || data.count == 0)
					{
						_mapPanelSlots[slotTypeCustom] = null;
					}
				}
			}
			else
			{
				_mapPanelSlots.Add(slotTypeCustom, null);
			}
		}

		private void UpdateMeleeSlots()
		{
			// All three block keys are normalised before UpdateSlots, so the melee group always
			// receives entries for BLOCK_1 to BLOCK_3.
			GenerateMapSlotsCustom(ArtikulSlotType.BLOCK_1);
			GenerateMapSlotsCustom(ArtikulSlotType.BLOCK_2);
			GenerateMapSlotsCustom(ArtikulSlotType.BLOCK_3);
			_root.meleeSlots.UpdateSlots(_nguiManager, _catalogLoader, _mapPanelSlots, _slotManager);
		}

		private void OnMeleeSlotSelected(ArtikulsEntries artikulData, SlotData slotData)
		{
			_root.weaponSlots.weaponSelector.ActiveSelected = false;
			// The deploy animation plays only where VoxelAccess allows building on the current
			// island, but the fire button switches to the build icon either way.
			if (_voxelAccess.AllowBuildThisIsland())
			{
				_root.meleeSlots.StartAnimation(BattleMeleeSlots.State.Deploying);
			}
			// This sprite swap and the one in OnWeaponSlotSelected are the only places that change
			// the fire icon between build and shoot.
			_root.actionSlots.fireSlot.SetSprite(_actionFireBuildMeleeSpriteName);

			if (slotData != null)
			{
				_slotManager.SelectSlot(slotData, false);
			}
		}

		private void UpdateWeaponSlots()
		{
			Log.Info("[BattleHudProject] UpdateWeaponSlots");

			_root.weaponSlots.UpdateSlots(_nguiManager, _catalogLoader, _mapPanelSlots, _slotManager.SelectedSlot);
		}

		private void OnWeaponSlotSelected(ArtikulsEntries artikulData, SlotData slotData)
		{
			_root.meleeSlots.meleeWeaponSlot.SetGradient(false);

			_root.meleeSlots.StartAnimation(BattleMeleeSlots.State.Collapsing);
			// Selecting a weapon collapses the melee group and resets the melee slot gradient,
			// undoing OnMeleeSlotSelected's visuals.
			_root.actionSlots.fireSlot.SetSprite(_actionFireWeaponMeleeSpriteName);

			if (slotData != null)
			{
				_slotManager.SelectSlot(slotData, false);
			}

			// artikulData is dereferenced without a check, so callers must pass a non-null
			// artikul. UpdateFireSlot does this by returning early on null.
			int slotType = artikulData.artikul_slot_type;

			_root.actionSlots.ammoCounter.SetAmmoValueMaxVisibilityByActiveWeaponSlotType(slotType);
		}

		private void UpdateActionSlots()
		{
			UpdateConsumableSlots();
			UpdateZoomSlot();
			UpdateReloadSlot(0); // 0, потому что нет нужды тут загружать такого артикула в контент - иначе мы подгрузим таки перезарядку
			UpdateFireSlot();
		}

		private void UpdateConsumableSlots()
		{
			_root.actionSlots.UpdateConsumableSlots(_mapPanelSlots, _slotManager.SelectedSlot, _selectedArtikulData);
		}

		public void UpdateFireSlot()
		{
			if (_selectedArtikulData == null)
			{
				return;
			}

			_root.actionSlots.fireSlot.UpdateSlot(_selectedArtikulData);

			var artikulSlotType = (ArtikulSlotType) _selectedArtikulData.artikul_slot_type;
			switch (artikulSlotType)
			{
				case ArtikulSlotType.MELEE:
					// Skipping the call during a melee attack keeps OnMeleeSlotSelected from
					// restarting the deploy animation mid-swing.
					if (_isMeleeAttackProcessing == false)
					{
						OnMeleeSlotSelected(_selectedArtikulData, null);
					}
					break;

					case ArtikulSlotType.BLOCK_1:
					case ArtikulSlotType.BLOCK_2:
					case ArtikulSlotType.BLOCK_3:
						// A null slotData only updates the visuals. SlotManager.SelectSlot is not
						// called, so the selection change that triggered this does not start
						// another one.
						OnMeleeSlotSelected(_selectedArtikulData, null);
						break;

					default:
						OnWeaponSlotSelected(_selectedArtikulData, null);
						break;
			}
		}

		private void UpdateZoomSlot()
		{
			if (hudStateSwitcher.SelectedType.Contains(HudControlsType.Joystick))
			{
				// The zoom button is shown only while the Joystick controls are selected, and only
				// for artikuls with a positive weapon_fov or a non-zero is_weapon_aiming.
				// Otherwise it is hidden.
				bool isZoom = _selectedArtikulData != null && (_selectedArtikulData.weapon_fov > 0.0F || _selectedArtikulData.is_weapon_aiming != 0);

				_root.actionSlots.zoomSlot.gameObject.SetActive(isZoom);
			}
			else
			{
				_root.actionSlots.zoomSlot.gameObject.SetActive(false);
			}
		}

		private void UpdateReloadSlot(int artikulId)
		{
			// Если этот слот перезарядки, то ничего не обновляем, иначе мы таки его сносим
			bool IsReloadSlot = false;
			ArtikulsEntries artikulData;
			// An id missing from the content map leaves IsReloadSlot false, so only the selected
			// slot's state decides visibility.
			if (GameEngineContentMap.Artikuls.TryGetValue(artikulId, out artikulData))
			{
				IsReloadSlot = (artikulData.artikul_slot_type == (int)ArtikulSlotType.ADDITIONAL);
			}

			bool isActive = false;
			if (_slotManager.SelectedSlot != null)
			{
				// The reload button is hidden while the player is switching weapons, even if the
				// selected slot allows reloading.
				isActive = _slotManager.SelectedSlot.isAvailableRealoadAmmo && (_myPlayerManager.model.isInWeaponChanging == false);
			}
			_root.actionSlots.reloadSlot.gameObject.SetActive(isActive && (IsReloadSlot == false));
		}

		// ОНО ПОЛУЧАЕТ ТИП СЛОТА, что накоторое кликнули
		private void OnConsumableSlotClicked(ArtikulSlotType type)
		{
			switch (type)
			{
					case ArtikulSlotType.AID_KIT:
					{
						SlotData slotData = null;
						// The kit is used only if the AID_KIT entry exists and is non-null,
						// non-empty and has a positive count. GenerateMapSlotsCustom can store
						// null here, hence the null check.
						if (_mapPanelSlots.TryGetValue((int)type, out slotData) && slotData != null && !slotData.IsEmpty && slotData.count > 0)
						{
							// Так значит Это тот код который начинает лечится через AID KIT
							_consumableController.Use(slotData.artikul);
							UpdateConsumableSlots();
						}
					}
					break;
			}
		}

		private void OnActionSlotPress(BattleActionSlots.ActionType type)
		{
			switch (type)
			{
				case BattleActionSlots.ActionType.Fire:
					{
						// Fire is not sent for melee items; with nothing in hand it is, as the V key acts.
						if (_selectedArtikulData == null || _selectedArtikulData.artikul_slot_type != (int)ArtikulSlotType.MELEE)
						{
							_hudBroadcaster.SendActionButtonPressed(_eventBoolTure);
						}
					}
					break;
				case BattleActionSlots.ActionType.Reload:
                {
                
		                // When the player is looking at an enemy, the reload button resets the
		                // current weapon slot and switches to the pistol instead of sending a
		                // reload.
		                if (combatInteraction_.LookingAt == LookingAt.Enemy)
		                {
							_root.weaponSlots.CurrentBattleWeaponSlot.ResetToggle(false, true);
							_root.weaponSlots.SelectPistol();
	                    }
	                    else
	                    {
		                    _hudBroadcaster.SendReloadButtonPressed();
						}
		                
                        
					}
					break;
				case BattleActionSlots.ActionType.Jump:
					{
						_inputManager.DoMobileJump();
					}
					break;
				case BattleActionSlots.ActionType.Zoom:
					_hudBroadcaster.SendZoomButtonPressed();
					break;
			}
		}

		private void OnActionSlotRelease(BattleActionSlots.ActionType type)
		{
			switch (type)
			{
				case BattleActionSlots.ActionType.Fire:
				{
					// Release is sent for every Fire release, including melee items whose press
					// was not sent.
					_hudBroadcaster.SendActionButtonReleased(_eventBoolFalse);
				}
				break;
			}
		}

		private void SetButtonZoomVFX(bool isActive = true)
		{
			// Weapons with is_weapon_aiming never show the continuous zoom effect, whatever
			// isActive is. The caller has already checked that _selectedArtikulData is not null.
			if(_selectedArtikulData.is_weapon_aiming != 0)
			{
				_root.actionSlots.zoomSlot.SetContinuosVFX(false);
				return;
			}
			_root.actionSlots.zoomSlot.SetContinuosVFX(isActive);
		}

		private void OnGrenadeSlotEmpty(SlotData slotData)
		{
			// The refill runs only once the flag has been armed by a count of 2 or less. The flag
			// is then cleared and re-evaluated from the current map.
			if (_isNeedToReselectGrenade)
			{
				ReselectGrenadeSlot(slotData);
				_isNeedToReselectGrenade = false;
				CheckForThisTypeGrenadeInInventory();
			}
		}

		private void CheckForThisTypeGrenadeInInventory()
		{
			SlotData grenadeSlot = null;
			if (_mapPanelSlots.TryGetValue((int)ArtikulSlotType.GRENADE, out grenadeSlot))
			{
				_selectedGrenadeInInventory = grenadeSlot.count;
				// The flag is set when the count is 2 or less, but nothing here clears it. Only
				// OnGrenadeSlotEmpty resets it, after a reselect.
				if (_selectedGrenadeInInventory <= 2)
				{
					_isNeedToReselectGrenade = true;
				}
			}
		}

		private void ReselectGrenadeSlot(SlotData previousSlot)
		{
			List<SlotData> backpackSlots = new List<SlotData>();
			// Candidates are grenade slots with a positive count from SlotManager.slots['w'].
			backpackSlots = _slotManager.slots['w'].FindAll(data => data.isGrenade && data.count > 0);

			if (backpackSlots.Count == 0)
			{
				return;
			}

			if (backpackSlots.Count > 1)
			{
				// sort by grenade damage to select the most appropriate slot = more powerful grenade
				backpackSlots.Sort((x, y) =>
				{
					ArtikulsEntries entryX = null;
					ArtikulsEntries entryY = null;

					GameEngineContentMap.Artikuls.TryGetValue(x.artikul, out entryX);
					GameEngineContentMap.Artikuls.TryGetValue(y.artikul, out entryY);

					// The arguments are reversed so the sort is descending by damage. For example,
					// grenades with damage 40 and 75 sort as 75, 40, and the 75 grenade is swapped
					// in.
					return entryY.damage.CompareTo(entryX.damage);
				});
			}

			// The emptied panel slot's count is zeroed before its contents are swapped with the
			// chosen grenade slot.
			previousSlot.count = 0;
			_slotManager.SwapSlotsContents(backpackSlots[0], previousSlot);
			backpackSlots.Clear();
		}

		#endregion

		private BattleHudProjectHierarhy _root;

		/// <summary>
		/// Maps an artikul_slot_type value to the panel slot shown for it. A null value marks a
		/// known but empty BLOCK entry.
		/// </summary>
		private Dictionary<int, SlotData> _mapPanelSlots = new Dictionary<int, SlotData>();
		/// <summary>
		/// Both argument objects are shared by every Fire press and release sent to the
		/// broadcaster.
		/// </summary>
		private readonly BoolEventArguments _eventBoolTure = new BoolEventArguments(true);
		private readonly BoolEventArguments _eventBoolFalse = new BoolEventArguments(false);

		private CatalogLoader<BattleHudCatalogItem> _catalogLoader;
		private SlotManager _slotManager;
		private NguiManager _nguiManager;
		private InputManager _inputManager;
		private GameEngineHudBroadcaster _hudBroadcaster;
		private WindowsManager _windowsManager;
		private MyPlayerManager _myPlayerManager;
		private VoxelAccess _voxelAccess;
		private PersistanceUserSettings _userSettings;
		private AutoAimController _autoAimController;
		private ConsumableController _consumableController;
		private MeleeAttackController _meleeAttackController;
		private CombatInteraction combatInteraction_;

		private ProjectJoystickController _moveJoystickController;
		private bool _isVisible;
		private ArtikulsEntries _selectedArtikulData;
		private bool _isMeleeAttackProcessing;

		/// <summary>
		/// Holds the grenade count read by CheckForThisTypeGrenadeInInventory on the latest map
		/// rebuild.
		/// </summary>
		private int _selectedGrenadeInInventory = 0;
		private bool _isNeedToReselectGrenade = false;
	}

	// Hierarhy client part
    public class BattleHudProjectHierarhy : MonoBehaviour
    {
		/// <summary>
		/// These fields are assigned on the prefab. The HUD reads them straight after
		/// instantiation, so every one must be set in the UIBattleHudProject prefab.
		/// </summary>
		public BattleMeleeSlots meleeSlots;

		public BattleWeaponSlots weaponSlots;

		public BattleActionSlots actionSlots;

		public UIButton menuButton;

		public FirstPersonSkillFXController skillFXContainer;
    }
}
