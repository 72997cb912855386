/*
 * Runs the inventory screen of the HUD. The constructor builds the widget hierarchy and listens to
 * the HUD state switcher. Each time the Inventory state is selected, OnHudSwitched calls Update
 * and then attaches the widget handlers; leaving the state detaches them. Update rebuilds two
 * shared tables from the player's slots: panel slot by slot type, and owned artikul ids. The
 * league, slot and kit widgets read these tables and queue their icons on one catalog loader,
 * which loads them at the end. Slot clicks hand a slot type and artikul to ShopHudProject through
 * its static fields, and kit clicks raise OnBuyKit or OnActiveKitChanged.
 */
namespace Game.Gui {
	using SolleTo.Sounds;
	using SolleTo.Utils;
	using EvriNex.Content;
	using EvriNex.Gui;
	using EvriNex.Logic;
	using EvriNex.Managers;
	using EvriNex.Models;
	using EvriNex.Player;
	using EvriNex.Splashes;
	using EvriNex.Windows;
	using global::Content;
	using CraftyMultiplayerEngine;
	using DG.Tweening;
	using Extensions;
	using Game.Banking;
	using Game.Tutorial;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using JetBrains.Annotations;
	using UnityEngine;
	using Random = UnityEngine.Random;

	public sealed class InventoryHudProject : HeadUpDisplay {
		/// <summary>
		/// Carries the kit id of a clicked kit the player already owns. The change is applied to
		/// the model only after SlotLogic.ActiveKitChanged fires.
		/// </summary>
		public event Action<int> OnActiveKitChanged;
		/// <summary>
		/// Raised only after the player confirms the purchase dialog for the one kit IsKitOffered
		/// allows.
		/// </summary>
		public event Action OnBuyKit;

		#region Fields

		/// <summary>
		/// Instantiated in InitUI and destroyed in ReleaseUI. Every widget method reads through it,
		/// so Dispose detaches handlers before releasing it.
		/// </summary>
		private InventoryHudProjectHierarhy _root;
		/// <summary>
		/// This and the two manager fields below are filled only by Resubscribe from
		/// SingletonManager. Until then they are null and every refresh path that reads them fails.
		/// </summary>
		private SlotManager _slotManager;
		private MyPlayerManager _myPlayerManager;
		private NetworkShopManager _shopManager;
		/// <summary>
		/// Collects widget and icon requests during a refresh. It is cleared at the start of each
		/// Update and when the screen is left, and Load runs once at the end of Update.
		/// </summary>
		private CatalogLoader<CommonCatalogLoaderItem> _catalogLoader;

		/// <summary>
		/// Maps artikul slot type to the first non-empty panel ('p') slot holding an artikul of
		/// that type. Rebuilt on every Update.
		/// </summary>
		private Dictionary<int, SlotData> _mapPanelSlots = new Dictionary<int, SlotData>();
		/// <summary>
		/// Artikuls the player holds in the panel or in 'w' slots. The recommendation filter uses
		/// it to drop a pick whose upgrade is already owned.
		/// </summary>
		private HashSet<int> _userArtikulSlots = new HashSet<int>();

		/// <summary>
		/// Set while the Inventory state is selected. It gates UpdateKitsWidget, and decides
		/// whether leaving the state must detach handlers and clear the loader.
		/// </summary>
		private bool _isVisible;
		private int _currentPower;
		/// <summary>
		/// Kit slot widgets, created once in kit number order and reused on later refreshes.
		/// </summary>
		private List<KitSlot> _listKits = new List<KitSlot>();

		/// <summary>
		/// The kit whose switch was requested and is not yet confirmed. While it is set,
		/// OnKitSlotClick ignores clicks; SlotLogicOnActiveKitChanged applies and clears it.
		/// </summary>
		private KitSlot _kitChanging = null;

		/// <summary>
		/// Lets the open sound play once per opening. OnCloseInventory resets it, so state changes
		/// that keep Inventory selected stay silent.
		/// </summary>
		private bool _openSoundFlag;
		#endregion

		#region Recommended Params
		/// <summary>
		/// Slot-type groups kept as ints, compared against artikul_slot_type and against
		/// (int)slotType. Weapon and boost groups also choose the recommendation highlight sprite.
		/// </summary>
		private readonly List<int> _filterWeaponSlotType = new List<int> { 1, 2, 3 };
		private readonly List<int> _filterBoostSlotType = new List<int> { 6, 8, 7 };
		private readonly List<int> _filterConsumableSlotType = new List<int> { 5, 4, 9, 10, 11 };
		/// <summary>
		/// Each pair holds a recommendation widget and the inventory slot it highlights.
		/// </summary>
		private readonly List<KeyValuePair<InventoryCustomSlot, InventorySlot>> _listRecommenadions = new List<KeyValuePair<InventoryCustomSlot, InventorySlot>>();

		/// <summary>
		/// Flipped on every weapon recommendation pass, so successive passes alternate between
		/// preferring upgrades of equipped artikuls and preferring better shop artikuls. The
		/// consume flag below does the same for boosts.
		/// </summary>
		private bool _isActiveUpgradeFilterWeaponRecommendations;
		private bool _isActiveUpgradeFilterConsumeRecommendations;
		private float _timeNextUpdateRecommendations;

		/// <summary>
		/// Picks a random entry on every read, so two reads can return different widgets. Returns
		/// null when nothing is recommended.
		/// </summary>
		public InventoryCustomSlot currentRecommendation {
			get {
				if (_listRecommenadions.Count == 0) return null;
				var index = UnityEngine.Random.Range(0, _listRecommenadions.Count);
				return _listRecommenadions[index].Key;
			}
		}
		#endregion

		public BackButtonWidget BackButtonWidget {
			get { return this._root.backButtonWidget; }
		}

		/// <summary>
		/// InitUI must run before InitUpdateRecommendations, because the switcher registration
		/// needs the created root. The manager fields stay empty until Resubscribe.
		/// </summary>
		public InventoryHudProject() {
			this.InitUI();
			this.InitUpdateRecommendations();
			this._catalogLoader = new CatalogLoader<CommonCatalogLoaderItem>();
		}

		/// <summary>
		/// Detaches from the previous player model before fetching the managers again. A replaced
		/// player manager therefore does not keep calling OnSkinChanged.
		/// </summary>
		public override void Resubscribe() {
			this.UnsubscribeSkinChanged();
			SingletonManager.Get(out this._slotManager);
			SingletonManager.Get(out this._myPlayerManager);
			SingletonManager.Get(out this._shopManager);
			if (this._myPlayerManager != null) {
				// The handler was removed above, so there is at most one subscription.
				this._myPlayerManager.model.SkinChanged += this.OnSkinChanged;
			}
		}

		/// <summary>
		/// A skin change triggers a full refresh, which also re-queues every icon, not just the
		/// skin slot.
		/// </summary>
		private void OnSkinChanged(int skinId) {
			this.Update();
		}

		private void UnsubscribeSkinChanged() {
			if (this._myPlayerManager != null) {
				this._myPlayerManager.model.SkinChanged -= this.OnSkinChanged;
			}
		}

		/// <summary>
		/// Detaches model, switcher and widget handlers first, because UnSubscribe still reads the
		/// widgets under _root.
		/// </summary>
		public override void Dispose() {
			this.UnsubscribeSkinChanged();
			this.ReleaseUpdateRecommendations();
			this.UnSubscribe();
			this.ReleaseUI();
		}

		#region UI

		private void InitUI() {
			// Created under the UI root and registered with the state switcher for
			// DisplayState.Inventory.
			this._root = prefabsManager.InstantiateIn<InventoryHudProjectHierarhy>("UIInventoryHudProject", nguiManager.UiRoot.transform);
			this.hudStateSwitcher.Register(DisplayState.Inventory, this._root);

			ButtonSet.Up(this._root.moneyWidget.BankButton, this.OnOpenBank, ButtonSetGroup.HudButtons, true, false);
			ButtonSet.Up(this._root.moneyWidget.moneyButton, this.OnOpenBank, ButtonSetGroup.HudButtons, true, false);
			ButtonSet.Up(this._root.moneyWidget.ChestButton, this.OnOpenChest, ButtonSetGroup.HudButtons, true, false);
			// The power meter and both recommendation widgets start hidden.
			// SetArtikulForInventoryCustomSlot is what shows a recommendation widget.
			this._root.powermeterWidget.gameObject.SetActive(false);
			this._root.customSlotLeft.gameObject.SetActive(false);
			this._root.customSlotRight.gameObject.SetActive(false);
		}

		private void ReleaseUI() {
			UnityEngine.Object.Destroy(this._root.gameObject);
		}

		/// <summary>
		/// Called by OnHudSwitched after Update, so kit slots created by the first UpdateKitsWidget
		/// already exist when SubscribeKits runs. Paired with UnSubscribe on leaving the state.
		/// </summary>
		private void Subscribe() {
			this._root.backButtonWidget.OnBackButton += this.OnCloseInventory;
			for (var i = 0; i < this._root.slotsList.Count; i++) {
				var inventorySlot = this._root.slotsList[i];
				inventorySlot.OnSlotButton += this.OnInventorySlotClick;
			}
			this._root.customSlotLeft.OnSlotButton += this.OnOpenShopByCustomSlots;
			this._root.customSlotRight.OnSlotButton += this.OnOpenShopByCustomSlots;
			this.SubscribeKits();
		}

		private void UnSubscribe() {
			this._root.backButtonWidget.OnBackButton -= this.OnCloseInventory;
			for (int i = 0; i < this._root.slotsList.Count; i++) {
				var inventorySlot = this._root.slotsList[i];
				inventorySlot.OnSlotButton -= this.OnInventorySlotClick;
			}
			this._root.customSlotLeft.OnSlotButton -= this.OnOpenShopByCustomSlots;
			this._root.customSlotRight.OnSlotButton -= this.OnOpenShopByCustomSlots;

			this.UnsubscribeKits();
		}

		/// <summary>
		/// Clearing the loader first drops requests left from the last refresh. Both tables are
		/// rebuilt before any widget reads them. Load comes last so every icon queued by the
		/// widgets is fetched in one pass.
		/// </summary>
		private void Update() {
			this.ClearContentLoader();

			this.GeneratePanelMapSlots();
			this.GenerateUserArtikulSlots();

			this.UpdateLeagueWidget();
			this.UpdatePowermeterWidget();
			this.UpdateInventorySlotWidgets();
			this.UpdateKitsWidget();

			this._catalogLoader.Load();
		}

		/// <summary>
		/// Shows the exp threshold of the next level. When level + 1 has no entry (for example
		/// level 30 with no entry 31), it falls back to the current level's entry, so the bar uses
		/// level 30's exp.
		/// </summary>
		private void UpdateLeagueWidget() {
			int currentLvl = this._myPlayerManager.model.level;
			int currentExp = this._myPlayerManager.model.ExpCurrent;

			ExpLevelsEntries currentExpLevelData;
			MultiplayerContentMap.ExpLevels.TryGetValue(currentLvl, out currentExpLevelData);

			ExpLevelsEntries nextExpLevelData;
			MultiplayerContentMap.ExpLevels.TryGetValue(currentLvl + 1, out nextExpLevelData);
			nextExpLevelData = nextExpLevelData != null ? nextExpLevelData : currentExpLevelData;

			this._root.leagueWidget.UpdateValues(currentLvl, currentExp, nextExpLevelData.exp);
		}

		private void UpdatePowermeterWidget() {

		}

		public InventorySlot GetInventorySlot(ArtikulSlotType slotType) {
			// Returns the first slot of that type, or null when the hierarchy has none.
			var inventorySlot = this._root.slotsList.FirstOrDefault(data => data.slotType == slotType);
			return inventorySlot;
		}

		/// <summary>
		/// The skin slot is filled from the player's skin id; every other slot is filled from the
		/// panel map.
		/// </summary>
		private void UpdateInventorySlotWidgets() {
			for (var i = 0; i < this._root.slotsList.Count; i++) {
				var inventorySlot = this._root.slotsList[i];

				if (inventorySlot.slotType == ArtikulSlotType.SKIN) {
					this.InitSkinInventorySlotData(inventorySlot);
				} else {
					this.InitArtikulInventorySlotData(inventorySlot);
				}
			}
		}
		#endregion //-- UI

		#region Utils

		/// <summary>
		/// Принимает слоты пользователя в панель, для конкретного кита, 
		/// элементы которого являются отображаемыми в игре в конкретный момент.
		/// </summary>
		private void GeneratePanelMapSlots() {
			// Only the first non-empty slot of each artikul slot type is kept. For example, if two
			// panel slots hold artikuls of type 3, the later one is ignored. Slots whose artikul
			// is missing from the content are skipped.
			var slots = this._slotManager.slots['p'];

			this._mapPanelSlots.Clear();

			for (var i = 0; i < slots.Count; i++) {
				var slotData = slots[i];
				if (slotData.IsEmpty) continue;

				ArtikulsEntries artikulData;
				if (!GameEngineContentMap.Artikuls.TryGetValue(slotData.artikul, out artikulData)) continue;
				if (this._mapPanelSlots.ContainsKey(artikulData.artikul_slot_type)) continue;

				this._mapPanelSlots.Add(artikulData.artikul_slot_type, slotData);
			}
		}

		/// <summary>
		/// Starts from the artikuls in the panel map, then adds the artikuls of non-empty 'w' slots
		/// that exist in the content.
		/// </summary>
		private void GenerateUserArtikulSlots() {
			var slots = this._slotManager.slots['w'];
			this._userArtikulSlots.Clear();

			foreach (var item in this._mapPanelSlots) {
				this._userArtikulSlots.Add(item.Value.artikul);
			}

			for (var i = 0; i < slots.Count; i++) {
				var slotData = slots[i];
				if (slotData.IsEmpty) continue;

				ArtikulsEntries artikulData;
				if (!GameEngineContentMap.Artikuls.TryGetValue(slotData.artikul, out artikulData)) continue;
				if (this._userArtikulSlots.Contains(artikulData.id)) continue;

				this._userArtikulSlots.Add(artikulData.id);
			}
		}

		/// <summary>
		/// Заполняет переданый слот данными артикула артикула
		/// </summary>
		private void InitArtikulInventorySlotData(InventorySlot inventorySlot) {
			/*
				Парсим тип слота артикула и 
				обращаемся к мапе панели для получения кода соответствующего слота, 
				в котором лежит какой-либо предмет
			*/
			SlotData slotData;
			// The key is the numeric slot type. A type with no panel entry leaves slotData null.
			this._mapPanelSlots.TryGetValue((int)inventorySlot.slotType, out slotData);

			var isEmpty = slotData == null || slotData.IsEmpty == true;
			var isBlockSlots = inventorySlot.slotType == ArtikulSlotType.BLOCK_1 ||
									inventorySlot.slotType == ArtikulSlotType.BLOCK_2 ||
									inventorySlot.slotType == ArtikulSlotType.BLOCK_3;
			ArtikulsEntries emptyBlockArtikulData = null;

			// An empty block slot is shown with the first content artikul of its slot type as a
			// placeholder, with count 0. Any other empty slot, or a block type with no artikul in
			// the content, is reset and left without an icon.
			if (isEmpty) {
				//Если этот слот потом сделаем через статью, чтобы не приводить к типу
				if (isBlockSlots) {
					var slotType = (int)inventorySlot.slotType;
					emptyBlockArtikulData = GameEngineContentMap.Artikuls.Values.FirstOrDefault(data => data.artikul_slot_type == slotType);
				}

				if (emptyBlockArtikulData == null) {
					inventorySlot.ResetActiveSlot(true);
					return;
				}
			}

			inventorySlot.ResetActiveSlot(false);

			ArtikulsEntries artikulData2;
			// Reached either with a non-empty slotData or with a placeholder, so slotData.artikul
			// is only read when a slot holds something.
			if (emptyBlockArtikulData == null) {
				GameEngineContentMap.Artikuls.TryGetValue(slotData.artikul, out artikulData2);
			} else {
				artikulData2 = emptyBlockArtikulData;
			}

			// Only queued here; the icon is fetched by the Load at the end of Update.
			this._catalogLoader.Add(
				inventorySlot.GetComponent<UIWidget>(),
				inventorySlot.icon,
				this._catalogLoader.Check(artikulData2.large_icon, artikulData2.GetFullLargeIconPath));

			if (inventorySlot.powerValue != null) {
				// Counted types (grenade, aid kit, blocks) show the stack count and hide the
				// description. All other types show the artikul title and rating.
				switch (inventorySlot.slotType) {
					case ArtikulSlotType.GRENADE:
					case ArtikulSlotType.AID_KIT:
					case ArtikulSlotType.BLOCK_1:
					case ArtikulSlotType.BLOCK_2:
					case ArtikulSlotType.BLOCK_3:
						if (inventorySlot.description != null) {
							inventorySlot.description.enabled = false;
						}
						// A placeholder block with no panel slot shows 0.
						var count = slotData == null ? 0 : (int)slotData.count;
						inventorySlot.powerValue.text = count.ToString();
						break;

					default:
						if (inventorySlot.description != null) {
							inventorySlot.description.text = artikulData2.title;
						}
						inventorySlot.powerValue.text = artikulData2.rating.ToString();
						break;
				}
			}
		}

		/// <summary>
		/// Заполняет переданый слот данными скина
		/// </summary>
		private void InitSkinInventorySlotData(InventorySlot inventorySlot) {
			// The skin comes from the player model, not from the slot tables. An unknown skin id
			// logs an error and leaves the slot empty.
			var skinId = this._myPlayerManager.model.SkinId;

			SkinsEntries skinData;
			GameEngineContentMap.Skins.TryGetValue(skinId, out skinData);

			if (skinData == null) {
				Log.Error("[InventoryHudProject::InitSkinInventorySlotData] (Skin picture) skinData is null");

				inventorySlot.ResetActiveSlot(true);
				return;
			}

			inventorySlot.ResetActiveSlot(false);

			Log.Info("[InventoryHudProject::InitSkinInventorySlotData] (Skin picture) update skin inventory slot with id: " + skinData.id);
			this._catalogLoader.Add(
				inventorySlot.GetComponent<UIWidget>(),
				inventorySlot.icon,
				this._catalogLoader.Check(skinData.preview_picture, skinData.GetFullPreviewPicturePath));

			if (inventorySlot.description != null) {
				inventorySlot.description.text = skinData.title;
			}
		}

		private void ClearContentLoader() {
			// Dropping the queued items means a later Load fetches only what the next refresh
			// adds.
			this._catalogLoader.Items.Clear();
		}
		#endregion

		#region Recommendations
		private void InitUpdateRecommendations() {
			// The switcher's Changed event is the only path that marks the screen visible and
			// triggers refreshes.
			this.hudStateSwitcher.Changed += this.OnHudSwitched;
		}

		private void ReleaseUpdateRecommendations() {
			this.hudStateSwitcher.Changed -= this.OnHudSwitched;
		}

		/// <summary>
		/// This overload and the next match slot and actor callback signatures; both forward to the
		/// parameterless version.
		/// </summary>
		private void ResetRecommendations(SlotData slotData) {
			this.ResetRecommendations();
		}

		private void ResetRecommendations(ActorHolder actor) {
			this.ResetRecommendations();
		}

		private void ResetRecommendations() {
		}

		/// <summary>
		/// Builds the list only when it is empty, by trying both widgets. If both produced a pick,
		/// one random pair is kept: the other loses its slot highlight, is hidden and is removed.
		/// For example, with left and right both set, each survives with a 50% chance. The
		/// surviving widgets' icons are then queued on the loader.
		/// </summary>
		private void InitRecommendations() {
			if (this._listRecommenadions.Count == 0) {
				this.InitRecommendedForWeaponSlots();
				this.InitRecommendedForConsumeSlots();
			}

			if (this._listRecommenadions.Count > 1) {
				var index = Random.Range(0, this._listRecommenadions.Count);
				var randomItem = this._listRecommenadions[index];
				var removeList = new List<KeyValuePair<InventoryCustomSlot, InventorySlot>>();

				for (var i = 0; i < this._listRecommenadions.Count; i++) {
					var pair = this._listRecommenadions[i];

					var active = pair.Key == randomItem.Key;

					this.SetRecommendationInventorySlot(pair.Value, active);
					pair.Key.gameObject.SetActive(active);

					if (!active) {
						removeList.Add(pair);
					}
				}

				for (var i = 0; i < removeList.Count; i++) {
					var pair = removeList[i];
					this._listRecommenadions.Remove(pair);
				}
			} else if (this._listRecommenadions.Count == 1) {
				var pair = this._listRecommenadions[0];

				this.SetRecommendationInventorySlot(pair.Value, true);
				pair.Key.gameObject.SetActive(true);
			}

			if (this._listRecommenadions.Count > 0) {
				for (var i = 0; i < this._listRecommenadions.Count; i++) {
					var pair = this._listRecommenadions[i];
					this._catalogLoader.Add(
						  pair.Key.GetComponent<UIWidget>(),
						  pair.Key.icon,
						  this._catalogLoader.Check(pair.Key.artikulData.large_icon, pair.Key.artikulData.GetFullLargeIconPath));
				}
			}
		}

		private void InitRecommendedForWeaponSlots() {
			// Hidden first, so a pass that finds nothing leaves the widget off.
			this._root.customSlotLeft.gameObject.SetActive(false);

			PersistanceUserSettings settings;
			PersistanceManager.Get(out settings);

			// Once ExpCurrent exceeds the left limit, the flag is saved, so the left widget stays
			// unlocked on later sessions even if the value drops.
			if (!settings.isRecommendedInventoryLeftWidget && this._myPlayerManager.model.ExpCurrent > ContentMap.GameConstants.INV_RECOMMENDED_LEFT_CUPS_LIMIT) {
				settings.isRecommendedInventoryLeftWidget = true;
				PersistanceManager.Save(settings);
			}

			if (!settings.isRecommendedInventoryLeftWidget) return;

			// Flipped before filtering, so the first pass uses the upgrade-first mode.
			this._isActiveUpgradeFilterWeaponRecommendations = !this._isActiveUpgradeFilterWeaponRecommendations;
			var artikulWeaponData = this.CommonFilterArtikulForSlots(this._filterWeaponSlotType, this._isActiveUpgradeFilterWeaponRecommendations);
			this.SetArtikulForInventoryCustomSlot(artikulWeaponData, this._root.customSlotLeft);
		}

		private void InitRecommendedForConsumeSlots() {
			this._root.customSlotRight.gameObject.SetActive(false);

			PersistanceUserSettings settings;
			PersistanceManager.Get(out settings);

			// Same unlock rule as the left widget, using the right limit and its own saved flag.
			if (!settings.isRecommendedInventoryRightWidget && this._myPlayerManager.model.ExpCurrent > ContentMap.GameConstants.INV_RECOMMENDED_RIGHT_CUPS_LIMIT) {
				settings.isRecommendedInventoryRightWidget = true;
				PersistanceManager.Save(settings);
			}
			if (!settings.isRecommendedInventoryRightWidget) return;

			this._isActiveUpgradeFilterConsumeRecommendations = !this._isActiveUpgradeFilterConsumeRecommendations;
			var artikulBoostData = this.CommonFilterArtikulForSlots(this._filterBoostSlotType, this._isActiveUpgradeFilterConsumeRecommendations);
			var artikulConsumableData = this.ConsumableFilterArtikulForSlots(this._filterConsumableSlotType);

			ArtikulsEntries result = null;

			// When both a boost and a consumable are found, Random.Range(0, 2) returns 0 or 1, so
			// each is chosen half the time. Otherwise whichever one is non-null is used, or null.
			if (artikulBoostData != null && artikulConsumableData != null) {
				result = UnityEngine.Random.Range(0, 2) != 0 ? artikulConsumableData : artikulBoostData;
			} else {
				result = artikulBoostData == null ? artikulConsumableData : artikulBoostData;
			}

			this.SetArtikulForInventoryCustomSlot(result, this._root.customSlotRight);
		}

		/// <summary>
		/// Does nothing for a null pick, so the widget stays hidden as its caller left it.
		/// </summary>
		private void SetArtikulForInventoryCustomSlot(ArtikulsEntries artikulData, InventoryCustomSlot customSlot) {
			if (artikulData == null) return;

			// Finds the inventory slot of the same type as the recommended artikul and highlights
			// it.
			var inventorySlot = this._root.slotsList.Where(x => (int)x.slotType == artikulData.artikul_slot_type).First();
			this.SetRecommendationInventorySlot(inventorySlot, true);

			// The power value is hidden for counted types and for ring and amulet. It is shown for
			// armor and every other type.
			switch ((ArtikulSlotType)artikulData.artikul_slot_type) {
				case ArtikulSlotType.GRENADE:
				case ArtikulSlotType.AID_KIT:
				case ArtikulSlotType.RING:
				case ArtikulSlotType.AMULET:
				case ArtikulSlotType.BLOCK_1:
				case ArtikulSlotType.BLOCK_2:
				case ArtikulSlotType.BLOCK_3:
					customSlot.powerValue.gameObject.SetActive(false);
					break;

				case ArtikulSlotType.ARMOR:
				default:
					customSlot.powerValue.gameObject.SetActive(true);
					break;
			}

			customSlot.artikulData = artikulData;
			customSlot.gameObject.SetActive(true);
			// The pair is recorded so InitRecommendations can pick among the widgets and queue
			// their icons.
			this._listRecommenadions.Add(new KeyValuePair<InventoryCustomSlot, InventorySlot>(customSlot, inventorySlot));
		}

		/// <summary>
		/// Turning the highlight off passes string.Empty. Turning it on gives weapon and boost
		/// slots the active border sprite and passes null for any other type.
		/// </summary>
		private void SetRecommendationInventorySlot(InventorySlot inventorySlot, bool isRecommended) {
			if (inventorySlot == null) return;

			if (!isRecommended) {
				inventorySlot.SetRecommendedButtonState(string.Empty);
				return;
			}

			string spriteName = null;

			if (this._filterWeaponSlotType.Contains((int)inventorySlot.slotType)) {
				spriteName = "border7_sliced_active";
			} else if (this._filterBoostSlotType.Contains((int)inventorySlot.slotType)) {
				spriteName = "border7_sliced_active";
			}

			inventorySlot.SetRecommendedButtonState(spriteName);
		}
		#endregion

		#region Handlers
		/// <summary>
		/// Entering the Inventory state refreshes, attaches handlers and sets the player's
		/// game-logic visibility. Leaving detaches handlers and clears the loader only if the
		/// screen was visible, so switching between two other states does nothing here.
		/// </summary>
		private void OnHudSwitched() {
			if (this.hudStateSwitcher.SelectedType.Contains(DisplayState.Inventory)) {
				this._isVisible = true;
				this.Update();
				this.Subscribe();
				this._myPlayerManager.model.visibility.ByGameLogic = true;

				if (!this._openSoundFlag) {
					SoundProvider.PlayGroupSound2D(SoundId.OpenWindow);
					this._openSoundFlag = true;
				}
			} else {
				if (this._isVisible) {
					this.UnSubscribe();
					this.ClearContentLoader();
				}

				this._isVisible = false;
			}
		}

		/// <summary>
		/// The kit check runs first, so closing may send a kit change to the server before the
		/// switch to ModeSelect.
		/// </summary>
		private void OnCloseInventory() {
			ValidateSelectedKit();

			this.hudStateSwitcher.Switch(DisplayState.ModeSelect);

			SoundProvider.PlayGroupSound2D(SoundId.CloseWindow);
			SoundProvider.PlayGroupSound2D(SoundId.OpenSomeButton);
			this._openSoundFlag = false;
		}

		private void OnOpenBank() {
			BankController.ShowBankWith(BankInappType.GOLD);
		}

		private void OnOpenChest() {
			EvriNex.Chests.ChestsManager chestsManager;
			if (SingletonManager.TryGet(out chestsManager)) {
				chestsManager.ToggleChestsWindow();
			}
		}

		/// <summary>
		/// The static selection fields are set before Switch, so they are already in place when the
		/// Shop state is selected.
		/// </summary>
		private void OnOpenShopByPowermeter() {
			var selectedArtikulData = this.FilterArtikulForPowerMeter();
			if (selectedArtikulData == null) return;

			ShopHudProject.SelectSlot = (ArtikulSlotType)selectedArtikulData.artikul_slot_type;
			ShopHudProject.SelectArtikulId = selectedArtikulData.id;
			ShopHudProject.FromInventory = true;
			this.hudStateSwitcher.Switch(DisplayState.Shop);
		}

		private void OnOpenShopByCustomSlots(ArtikulsEntries artikulData) {
			if (artikulData == null) return;
			ShopHudProject.SelectSlot = (ArtikulSlotType)artikulData.artikul_slot_type;
			ShopHudProject.SelectArtikulId = artikulData.id;
			ShopHudProject.FromInventory = true;
			this.hudStateSwitcher.Switch(DisplayState.Shop);
		}

		/// <summary>
		/// When the clicked slot type has no panel entry, or its artikul is not in the content, the
		/// shop opens for that slot with artikul id 0.
		/// </summary>
		private void OnInventorySlotClick(ArtikulSlotType slotType) {
			var currentSlotList = this._mapPanelSlots.Where(x => x.Key == (int)slotType);
			ArtikulsEntries artikulData = null;

			if (currentSlotList.Count() > 0) {
				var slot = currentSlotList.First().Value;
				if (!slot.IsEmpty) {
					GameEngineContentMap.Artikuls.TryGetValue(slot.artikul, out artikulData);
				}
			}

			ShopHudProject.SelectSlot = slotType;
			ShopHudProject.SelectArtikulId = artikulData != null ? artikulData.id : 0;
			ShopHudProject.FromInventory = true;
			this.hudStateSwitcher.Switch(DisplayState.Shop);
		}

		/// <summary>
		/// Uses the same filter as CommonFilterArtikulForSlots: shop artikuls that are not hidden
		/// and whose required level is at most the player's. It applies the filter to the weapon
		/// group with the current weapon mode.
		/// </summary>
		private ArtikulsEntries FilterArtikulForPowerMeter() {
			Func<ArtikulsEntries, bool> filter = artikulData => {
				if (artikulData == null || artikulData.shopItem == null) return false;
				if (artikulData.shopItem.hidden == 1) return false;
				var addValid = artikulData.shopItem.requiredLevel <= this._myPlayerManager.model.level;
				return addValid;
			};
			var selectedArtikulData = this.CommonFilterArtikul(filter, this._filterWeaponSlotType, this._isActiveUpgradeFilterWeaponRecommendations);
			return selectedArtikulData;
		}

		private ArtikulsEntries CommonFilterArtikulForSlots(List<int> filterTypes, bool isActiveUpgradeOrNewArtikuls) {
			Func<ArtikulsEntries, bool> filter = artikulData => {
				if (artikulData == null || artikulData.shopItem == null) return false;
				if (artikulData.shopItem.hidden == 1) return false;
				var addValid = artikulData.shopItem.requiredLevel <= this._myPlayerManager.model.level;
				return addValid;
			};
			var selectedArtikulData = this.CommonFilterArtikul(filter, filterTypes, isActiveUpgradeOrNewArtikuls);
			return selectedArtikulData;
		}

		/// <summary>
		/// For each equipped artikul in the group, its direct upgrade is taken when the filter
		/// accepts it. Separately, the best shop artikul without a downgrade is taken: the highest
		/// rating above the equipped one, or else an equal rating. A candidate is dropped if any
		/// artikul in its upgrade list is already owned. The mode flag chooses which set is
		/// preferred, falling back to the other set when it is empty. The highest rating in that
		/// set wins, with ties broken at random.
		/// </summary>
		private ArtikulsEntries CommonFilterArtikul(Func<ArtikulsEntries, bool> filter, List<int> filterSlotType, bool isActiveUpgradeOrNewArtikuls) {
			var panelArtikulDataDic = new Dictionary<int, ArtikulsEntries>();
			var panelArtikulDataDicWithUpgrade = new Dictionary<int, ArtikulsEntries>();
			// из слотов пользователя в панели установлены артикулы соответствующих типов
			foreach (var slotData in this._mapPanelSlots) {
				ArtikulsEntries artikulData;
				GameEngineContentMap.Artikuls.TryGetValue(slotData.Value.artikul, out artikulData);
				if (!filterSlotType.Contains(artikulData.artikul_slot_type)) continue;
				panelArtikulDataDic.Add(artikulData.artikul_slot_type, artikulData);

				if (artikulData.upgrade_id != 0) {
					GameEngineContentMap.Artikuls.TryGetValue(artikulData.upgrade_id, out artikulData);
					if (filter(artikulData)) {
						panelArtikulDataDicWithUpgrade.Add(artikulData.artikul_slot_type, artikulData);
					}
				}
			}

			// Shop candidates grouped by slot type. An artikul that is already the recorded direct
			// upgrade for its type is left out, so it is not counted twice.
			var filteredArtikuls = new Dictionary<int, List<ArtikulsEntries>>();
			var shopItemDictionary = GameEngineContentMap.ShopItems;
			foreach (var item in shopItemDictionary) {
				var artikulData = item.Value.artikul;
				if (artikulData == null || !filterSlotType.Contains(artikulData.artikul_slot_type) || !filter(artikulData)) continue;

				var artikulSlotType = artikulData.artikul_slot_type;
				ArtikulsEntries panelArtikul = null;
				if (panelArtikulDataDicWithUpgrade.TryGetValue(artikulSlotType, out panelArtikul)) {
					if (panelArtikul.id == artikulData.id) continue;
				}

				if (!filteredArtikuls.ContainsKey(artikulSlotType)) filteredArtikuls.Add(artikulSlotType, new List<ArtikulsEntries>());
				filteredArtikuls[artikulSlotType].Add(artikulData);
			}

			var filteredArtikulsWithoutUpgrades = new Dictionary<int, ArtikulsEntries>();
			foreach (var currentArtikulData in panelArtikulDataDic) {
				var artikulSlotType = currentArtikulData.Key;
				ArtikulsEntries nextRangeArtikul = null;

				List<ArtikulsEntries> artikulsList;
				filteredArtikuls.TryGetValue(artikulSlotType, out artikulsList);
				if (artikulsList != null && artikulsList.Count > 0) {
					// Example: equipped rating 10, shop ratings 8, 12, 15 and 15 with no
					// downgrade. The candidates above 10 sort as 15, 15, 12, and one of the two
					// 15s is chosen at random.
					var isNextRangeCollection = artikulsList.Where(x => x.shopItem.downgrade == null && x.rating > currentArtikulData.Value.rating).OrderByDescending(x => x.rating);
					if (isNextRangeCollection.Count() > 0) {
						nextRangeArtikul = isNextRangeCollection.First();
						var artikulList = isNextRangeCollection.Where(x => x.rating == nextRangeArtikul.rating).ToList();
						if (artikulList.Count > 1) {
							nextRangeArtikul = artikulList[UnityEngine.Random.Range(0, artikulList.Count)];
						}
					} else {
						// Used only when nothing rates above the equipped artikul. Every match
						// shares the equipped rating, so the pick is random among them.
						var equalRangeCollection = artikulsList.Where(x => x.shopItem.downgrade == null && x.rating == currentArtikulData.Value.rating).OrderByDescending(x => x.rating);
						if (equalRangeCollection.Count() > 0) {
							nextRangeArtikul = equalRangeCollection.First();
							var artikulList = equalRangeCollection.Where(x => x.rating == nextRangeArtikul.rating).ToList();
							if (artikulList.Count > 1) {
								nextRangeArtikul = artikulList[UnityEngine.Random.Range(0, artikulList.Count)];
							}
						}
					}
				}


				if (nextRangeArtikul != null) {
					// Убираем артик если есть апгрейд и он у нас в слотах
					var upgrades = nextRangeArtikul.shopItem.GetUpgradeList(false, true);
					var anyUpgrade = upgrades.FirstOrDefault(upgrade => this._userArtikulSlots.Contains(upgrade.artikulId));
					// A candidate is skipped when the player already owns one of its upgrades.
					if (anyUpgrade != null) continue;

					filteredArtikulsWithoutUpgrades.Add(artikulSlotType, nextRangeArtikul);
				}
			}

			var finalFilteredAtikuls = new Dictionary<int, ArtikulsEntries>();
			// Upgrade mode prefers the upgrade set and new mode prefers the shop set; each falls
			// back to the other when its own is empty. Both may be empty, which yields null.
			if (isActiveUpgradeOrNewArtikuls) {
				if (panelArtikulDataDicWithUpgrade.Count > 0) {
					finalFilteredAtikuls = panelArtikulDataDicWithUpgrade;
				} else {
					finalFilteredAtikuls = filteredArtikulsWithoutUpgrades;
				}
			} else {
				if (filteredArtikulsWithoutUpgrades.Count > 0) {
					finalFilteredAtikuls = filteredArtikulsWithoutUpgrades;
				} else {
					finalFilteredAtikuls = panelArtikulDataDicWithUpgrade;
				}
			}

			ArtikulsEntries bestRangeArtikul = null;
			if (finalFilteredAtikuls.Count != 0) {
				// Example: type 1 with rating 15 and type 2 with rating 15 tie at the top, so one
				// of them is returned at random. A set with a single highest rating returns that
				// one directly.
				bestRangeArtikul = finalFilteredAtikuls.Values.OrderByDescending(x => x.rating).First();
				var isBestRangeCollection = finalFilteredAtikuls.Where(x => x.Value.rating == bestRangeArtikul.rating).ToList();

				if (isBestRangeCollection.Count > 1) {
					bestRangeArtikul = isBestRangeCollection[Random.Range(0, isBestRangeCollection.Count)].Value;
				}
			}

			return bestRangeArtikul;
		}
		#endregion //-- Handlers

		#region ConsumableRecommendations
		private ArtikulsEntries ConsumableFilterArtikulForSlots(List<int> filterTypes) {
			Func<ArtikulsEntries, bool> filter = artikulData => {
				if (artikulData == null || artikulData.shopItem == null) return false;
				if (artikulData.shopItem.hidden == 1) return false;
				var addValid = artikulData.shopItem.requiredLevel <= this._myPlayerManager.model.level;
				return addValid;
			};
			var selectedArtikulData = this.ConsumableFilterArtikul(filter, filterTypes);
			return selectedArtikulData;
		}

		/// <summary>
		/// Consumables the player already holds more than INV_RECOMMENDED_CONSUMABLE_LIMIT of, in
		/// the panel or in 'w' slots, are excluded. The result is a uniformly random pick among the
		/// remaining filtered shop artikuls of the group. For example, with a limit of 3, a stack
		/// of 4 blocks that artikul, while a stack of exactly 3 still allows it.
		/// </summary>
		private ArtikulsEntries ConsumableFilterArtikul(Func<ArtikulsEntries, bool> filter, List<int> filterSlotType) {
			var blockArtikuls = new HashSet<int>();
			foreach (var slotData in this._mapPanelSlots) {
				ArtikulsEntries artikulData;
				GameEngineContentMap.Artikuls.TryGetValue(slotData.Value.artikul, out artikulData);
				if (!filterSlotType.Contains(artikulData.artikul_slot_type)) continue;
				if (slotData.Value.count <= ContentMap.GameConstants.INV_RECOMMENDED_CONSUMABLE_LIMIT) continue;
				blockArtikuls.Add(artikulData.id);
			}

			var userSlots = this._slotManager.slots['w'];
			for (var i = 0; i < userSlots.Count; i++) {
				var slotData = userSlots[i];
				if (slotData.IsEmpty) continue;

				ArtikulsEntries artikulData;
				GameEngineContentMap.Artikuls.TryGetValue(slotData.artikul, out artikulData);
				if (!filterSlotType.Contains(artikulData.artikul_slot_type)) continue;

				if (slotData.count <= ContentMap.GameConstants.INV_RECOMMENDED_CONSUMABLE_LIMIT) continue;
				blockArtikuls.Add(artikulData.id);
			}

			var filteredArtikuls = new List<ArtikulsEntries>();
			var shopItemDictionary = GameEngineContentMap.ShopItems;
			foreach (var item in shopItemDictionary) {
				var artikulData = item.Value.artikul;
				if (artikulData == null || !filterSlotType.Contains(artikulData.artikul_slot_type) || !filter(artikulData)) continue;
				if (blockArtikuls.Contains(artikulData.id)) continue;

				filteredArtikuls.Add(artikulData);
			}

			ArtikulsEntries selectedArtikul = null;
			if (filteredArtikuls.Count > 0) {
				selectedArtikul = filteredArtikuls[Random.Range(0, filteredArtikuls.Count)];
			}
			return selectedArtikul;
		}
		#endregion

		#region Kits
		/// <summary>
		/// Returns null for a kit whose slot has not been created yet.
		/// </summary>
		public KitSlot GetKitSlot(int kitId) {
			var kitSlot = this._listKits.FirstOrDefault(kitItem => kitItem.kitId == kitId);
			return kitSlot;
		}

		/// <summary>
		/// Makes the lowest-numbered kit in the content the active one. Nothing happens when the
		/// content has no kits or that kit is already selected. The model is updated only in the
		/// server callback, so it keeps the old kit until the request succeeds.
		/// </summary>
		public void ValidateSelectedKit() {
			Log.Info("[InventoryHudProject::ValidateSelectedKit] Validating current kit");
			var kitsData = ContentMap.SlotsKits.Values.ToArray();
			if (kitsData.Length == 0) {
				return;
			}
			// Sorted by number rather than id, so index 0 is the lowest-numbered kit whatever its
			// id.
			Array.Sort(kitsData, (a, b) => a.number.CompareTo(b.number));

			var currentKitSlotId = this._myPlayerManager.model.CurrentSlotsKit;
			var firstKitSlot = kitsData[0];
			if (currentKitSlotId == firstKitSlot.id) {
				return;
			}

			Log.Warning("[InventoryHudProject::ValidateSelectedKit] >>> Current kit id not equals 1(id:{0}), select kit id = 1", currentKitSlotId);
			this._shopManager.SendActiveKitChange(firstKitSlot.id, () => {
				Log.Warning("[InventoryHudProject::ValidateSelectedKit] >>> kit id = 1 selected");
				this._myPlayerManager.model.CurrentSlotsKit = firstKitSlot.id;
			});
		}

		#region Handlers
		/// <summary>
		/// Only kit slots present in _listKits get a handler. The SlotLogic handler is static, so
		/// it is removed in UnsubscribeKits.
		/// </summary>
		private void SubscribeKits() {
			for (var i = 0; i < this._listKits.Count; i++) {
				var kitSlot = this._listKits[i];
				kitSlot.OnKitSelect += this.OnKitSlotClick;
			}

			SlotLogic.ActiveKitChanged += this.SlotLogicOnActiveKitChanged;
		}

		private void UnsubscribeKits() {
			for (var i = 0; i < this._listKits.Count; i++) {
				var kitSlot = this._listKits[i];
				kitSlot.OnKitSelect -= this.OnKitSlotClick;
			}

			SlotLogic.ActiveKitChanged -= this.SlotLogicOnActiveKitChanged;
		}

		/// <summary>
		/// Clicks are ignored while a switch is pending and on the active kit. An unbought kit
		/// reacts only if IsKitOffered allows it, by showing a confirmation that raises OnBuyKit.
		/// An owned kit becomes the pending change and OnActiveKitChanged is raised. The sound
		/// plays only after one of these two actions.
		/// </summary>
		private void OnKitSlotClick(KitSlot kitSlot) {
			if (this._kitChanging != null) return;

			var currentKitSlot = this._myPlayerManager.model.CurrentSlotsKit;
			if (currentKitSlot == kitSlot.kitId) {
				return;
			}

			if (kitSlot.needBuy) {
				if (!this.IsKitOffered(kitSlot.kitId)) return;
				var wnd = SingletonManager.Get<DialogWindowManager>();
				wnd.ShowDialogue(
					UtilsLocalization.Localize("window.slots_kit.buy_confirm", kitSlot.moneyAmount),
					() => this.OnBuyKit.SafeInvoke(),
					null,
					"ok",
					"cancel"
				);
			} else {
				this._kitChanging = kitSlot;
				this.OnActiveKitChanged.SafeInvoke(kitSlot.kitId);
			}

			SoundProvider.PlaySingleSound2D(SoundId.UI_NewPlayerMode);
		}

		/// <summary>
		/// Applies a pending switch to the model, reports it to the tutorial and clears the pending
		/// kit. It refreshes the screen even when the change did not come from a click here.
		/// </summary>
		private void SlotLogicOnActiveKitChanged() {
			if (this._kitChanging != null) {
				this._myPlayerManager.model.CurrentSlotsKit = this._kitChanging.kitId;
				TutorialController.ProcessEvent(TutorialEventType.InventoryKitSelected);
				this._kitChanging = null;
			}

			this.ResetRecommendations();
			this.Update();
		}
		#endregion

		/// <summary>
		/// Every kit of the content gets a slot, made once in kit number order; of the kits not bought
		/// yet, the one buying gets (IsKitOffered) offers itself for its price on a click, the others
		/// show as locked. The slots wake with the shown inventory, so they are filled only while it is shown.
		/// </summary>
		private void UpdateKitsWidget() {
			// Kit slots are created and filled only while the screen is visible.
			if (!this._isVisible) return;

			var kitsData = ContentMap.SlotsKits.Values.OrderBy(kitData => kitData.number).ToList();
			// Slots are built on the first visible refresh only; the grid is repositioned once
			// after they are added.
			if (this._listKits.Count == 0) {
				foreach (var kitData in kitsData) {
					this._listKits.Add(this.AddKitSlotToGrid(kitData));
				}
				this._root.kitsGrid.Reposition();
			}

			foreach (var kitData in kitsData) {
				var kitSlot = this.GetKitSlot(kitData.id);
				// Re-initialised on every refresh with its numbered title, whether it is the
				// active kit, and the shared managers.
				kitSlot.Init(kitData.id, string.Format(Localisations.Get("inventory.kits.title"), kitData.number),
					kitData.id == this._myPlayerManager.model.CurrentSlotsKit, this._slotManager, this._catalogLoader);
				// Unbought kits that IsKitOffered rejects get the locked text appended to their
				// unavailable description.
				if (kitSlot.needBuy && !this.IsKitOffered(kitData.id)) {
					kitSlot.descriptionNotAvailable.text += ": " + Localisations.Get(LangMap.uiInventorySlotLocked);
				}
			}
		}

		/// <summary>
		/// Buying gets the next kit by number not owned (NetworkShopManager.InventoryHudOnOnBuyKit), once
		/// the player has its level.
		/// </summary>
		private bool IsKitOffered(int kitId) {
			// Example: if the largest owned kitId is 2 and the content numbers kits 1 to 4, only
			// the kit numbered 3 can be offered. It is offered when it is the clicked kit and its
			// need_lvl is at most the player's level.
			int maxKit = this._slotManager.SlotsKits.Max(data => data.kitId);
			var nextKit = ContentMap.SlotsKits.Values.Where(kitData => kitData.number > maxKit).OrderBy(kitData => kitData.number).FirstOrDefault();
			return nextKit != null && nextKit.id == kitId && nextKit.need_lvl <= this._myPlayerManager.model.level;
		}

		private KitSlot AddKitSlotToGrid(SlotsKitsEntries kitSlotData) {
			// Clones the template under the grid, names the clone by kit number, stores the kit id
			// and activates it.
			var kitGameObject = NGUITools.AddChild(this._root.kitsGrid.gameObject, this._root.kitTemplate.gameObject);
			var kitSlot = kitGameObject.GetComponent<KitSlot>();
			kitSlot.name = string.Format("{0}", kitSlotData.number);
			kitSlot.kitId = kitSlotData.id;
			kitGameObject.gameObject.SetActive(true);

			return kitSlot;
		}
		#endregion
	}
}
