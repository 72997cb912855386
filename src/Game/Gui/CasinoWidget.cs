/*
 * Runs the lobby's slot-machine style carousel of island cards that picks the map for a PvP fight.
 * The constructor instantiates the widget and anchors it to its parent. It then fills the scroll
 * grid with at least nine cards, repeating islands when the catalog is smaller. SetupFightButton
 * stores the two callbacks and wires the fight button and swipe detection. A spin runs FastScroll,
 * which locks the HUD buttons and invokes the query callback. The caller answers with
 * OnQueryMapComplete, which fast-scrolls to the island in MultiPlayerDataStorage and, after a
 * delay, passes that island id to the select callback.
 */
using System;
using System.Collections.Generic;
using Content;
using SolleTo.Sounds;
using SolleTo.Utils;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Sounds;
using EvriNex.Windows;
using CraftyNetworkEngine;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.Gui
{

	public partial class CasinoWidget : GuiModlule
	{
		#region Fields

		#region Private Fields

		private PrefabsManagerNGUI _prefabsManager;
		/// <summary>
		/// Root of the instantiated prefab; the other methods read its child widgets, scroll and
		/// timing settings through it, so it must exist before CreateAnchors and FillItems run.
		/// </summary>
		private CasinoWidgetHierarchy _casinoHierarchy;
		private CatalogLoader<CasinoItem> _catalogLoader;
		/// <summary>
		/// Islands backing the cards, indexed by card index; after padding it can hold the same
		/// island more than once.
		/// </summary>
		private List<CommonIslandsEntries> _islands;
		/// <summary>
		/// Card hierarchies created by FillItems, kept so RemoveItemsHandlers can detach their
		/// press, release and click handlers.
		/// </summary>
		private List<CasinoWidgetItemHierarchy> _items;

		private ActiveAnimation _glowActiveAnimation;
		/// <summary>
		/// Handle of the last scroll glow animation, reset before the glow is played again.
		/// </summary>
		private ActiveAnimation _glowScrollAnimation;

		/// <summary>
		/// Both callbacks start as no-op lambdas, so invoking one before SetupFightButton does
		/// nothing instead of throwing on null.
		/// </summary>
		private Action<int> _selectMapCompleteCallback = index => { };
		private Action _queryMapPvpCallback = () => { };

		#endregion
		
		#endregion

		#region Constructors

		public CasinoWidget(GameObject parent)
		{
			// Order matters: the prefabs manager is needed to instantiate the hierarchy, and the
			// loader and item list must exist before FillItems uses them.
			SingletonManager.Get(out _prefabsManager);
			_catalogLoader = new CatalogLoader<CasinoItem>();
			_casinoHierarchy = _prefabsManager.InstantiateIn<CasinoWidgetHierarchy>("UICasinoWidget", parent.transform);
			_items = new List<CasinoWidgetItemHierarchy>();
			CreateAnchors();
			FillItems();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Replaces both callbacks; the swipe handler added here is removed again in Dispose.
		/// </summary>
		public void SetupFightButton(Action queryMapPvpCallback, Action<int> selectMapCompletecallback)
		{
			_queryMapPvpCallback = queryMapPvpCallback;
			_selectMapCompleteCallback = selectMapCompletecallback;

			_casinoHierarchy.fightButtonTitle.text = UtilsLocalization.Localize("UI_lobby_PvpButton");
			_casinoHierarchy.fightButtonCopyTitle.text = UtilsLocalization.Localize("UI_lobby_PvpButton");
			// FastScroll is handed to ButtonSet with the fight button in the HudButtons group, the
			// same group FastScroll disables and ProcessGoToFight re-enables.
			ButtonSet.Up(_casinoHierarchy.fightButton, FastScroll, ButtonSetGroup.HudButtons);

			EventDelegate.Add(_casinoHierarchy.fightButton.onClick, OnFightButtonClickPre);
			_casinoHierarchy.loopScroll.OnUserSwipeDetected += HandleUserSwipeDetected;
		}

		/// <summary>
		/// Meant as the answer to the query callback: it needs valid matchmaking data and an island
		/// id present in _islands, otherwise it logs an error and returns without scrolling.
		/// </summary>
		public void OnQueryMapComplete()
		{
			if (!MultiPlayerDataStorage.isInfoValid)
			{
				Log.Error($"[CasinoWidget::OnQueryMapComplete] >>> 1 Map for fight not selected");
				return;
			}

			int mapId = MultiPlayerDataStorage.islandId;
			// FindIndex returns the first match, so with padded duplicates the earliest card wins;
			// for ids [4, 7, 4] and island 4 the index is 0.
			int indexMap = _islands.FindIndex(mapData => mapData.id == mapId);
			if (indexMap < 0)
			{
				Log.Error("[CasinoWidget::OnQueryMapComplete] >>> 2 Map not find in deploy for matchmaking data:{0}", MultiPlayerDataStorage.Dump());
				return;
			}

			CommonIslandsEntries map = _islands[indexMap];
			Log.Info("[CasinoWidget::OnQueryMapComplete] >>> 3 Server mapId:{0}, casino mapId:{1}", mapId, map.id);
			ProcessScrollFast(indexMap);
		}

		#endregion

		#region Private Methods

		// упускал из состояния карусель
		private void ProcessScrollFast(int indexMap)
		{
			// stop glow animation
			StopFairAnimation();

			// glow animation to selected element
			PlayGlowEndAnimation();

			// изменить модель так, чтобы она остановилась на выбранной карте
			_casinoHierarchy.loopScroll.ScrollFast(OnFastScrollComplete, indexMap);

			// The first stop sound plays as the fast scroll begins; PlayGlowEndAnimation queues a
			// second one 3.1 later.
			SoundProvider.PlaySingleSound2D((int) SoundDb.LOBBY_SLOT_REEL_STOP);
		}

		/// <summary>
		/// Stops the ambient track and plays the reel-start sound; the fight button runs it through
		/// its onClick list, and the swipe and card handlers call it directly before FastScroll.
		/// </summary>
		private void OnFightButtonClickPre()
		{
			SingletonManager.Get<SoundManagerBridge>().StopAmbient();
			SoundProvider.PlaySingleSound2D((int) SoundDb.LOBBY_SLOT_REEL_START);
		}

		// сработал пользовательский спин
		private void FastScroll()
		{
			// Swipes and card clicks also pass through here, so a disabled fight button blocks
			// every way of spinning.
			if (!_casinoHierarchy.fightButton.enabled)
			{
				return;
			}

			// Detaching the card handlers keeps further presses, releases or clicks from starting
			// another spin while this one runs.
			RemoveItemsHandlers();

			_casinoHierarchy.loopScroll.SetCanInteractive(false);

			// блокировка всех кнопок
			ButtonSet.EnableGroup(ButtonSetGroup.HudButtons, false);

			int indexMap = 0;

			if (indexMap > 0)
			{
				MultiPlayerDataStorage.islandId = indexMap;
				MultiPlayerDataStorage.userSelectedMap = true;
			}

			// показ эффектов
			if (_casinoHierarchy.showFairAnimation)
			{
				// The scroll glow plays only when the hierarchy's showFairAnimation flag is set.
				PlayFairAnimation();
			}

			// send tutorial event
			Tutorial.TutorialController.ProcessEvent(Tutorial.TutorialEventType.LobbyPushFightButton);

			// метод определения карты в конкретном состоянии
			// происходит из состояния карусель
			_queryMapPvpCallback.Invoke();
		}

		// перейти в бой из карусели
		private void ProcessGoToFight(int index)
		{
			// Re-enables the HUD buttons that FastScroll locked.
			ButtonSet.EnableGroup(ButtonSetGroup.HudButtons);
			bool hasIsland = true;

			// index is the card index reported by the scroll; the entry is read only for the log.
			CommonIslandsEntries mapData = _islands[index];

			Log.Info(">>> ProcessGoToFight index: {0}, map: {1}", index, mapData.title);

			if (hasIsland)
			{
				// The callback gets the island id from MultiPlayerDataStorage, not the card index.
				_selectMapCompleteCallback.Invoke(MultiPlayerDataStorage.islandId);
			}
		}

		private void OnFastScrollComplete(int index)
		{
			// пауза для эффектов
			UnityTimer delay = new UnityTimer(_casinoHierarchy.delayGoToFight, true);
			// The lambda captures index, so the card reported by this scroll is the one passed to
			// ProcessGoToFight once delayGoToFight elapses.
			delay.Completeted += () => ProcessGoToFight(index);
		}

		private void CreateAnchors()
		{
			UIWidget thisContainer = _casinoHierarchy.GetComponent<UIWidget>();
			// Anchors the widget to its parent's transform and recomputes anchors only on enable
			// rather than on every update.
			thisContainer.SetAnchor(thisContainer.transform.parent);
			thisContainer.updateAnchors = UIRect.AnchorUpdate.OnEnable;
		}

		// заполняем карточки карусели
		private void FillItems()
		{
			_items.Clear();
			// Copies the catalog's values so the padding below does not touch ContentMap.
			_islands = new List<CommonIslandsEntries>(ContentMap.CommonIslands.Values);

			// Pads the carousel to nine cards when there are fewer islands.
			int itemCount = 9;
			if (_islands.Count < itemCount)
			{
				int diff = itemCount - _islands.Count;
				for (int i = 0; i < diff; i++)
				{
					// Random.Range with ints excludes the upper bound, and Count grows by one each
					// pass, so the bound stays at originalCount - 1: copies come from the original
					// entries except the last, e.g. with 5 islands the 4 copies are drawn from
					// indices 0..3. An empty catalog makes the indexer throw.
					_islands.Add(_islands[Random.Range(0, _islands.Count - (i + 1))]);
				}
			}

			// Cards are created from the last island to the first, so the grid receives them in
			// reverse while each keeps its _islands position in index; card 3 titled T with id 12
			// is named "[3]T:12".
			for (int i = _islands.Count - 1; i >= 0; i--)
			{
				CasinoWidgetItemHierarchy itemHierarchy = _prefabsManager.InstantiateNGUIIn<CasinoWidgetItemHierarchy>("UICasinoItem", _casinoHierarchy.loopScroll.grid.gameObject);
				CommonIslandsEntries mapData = _islands[i];
				itemHierarchy.gameObject.name = $"[{i}]{mapData.title}:{mapData.id}";
				itemHierarchy.title.text = mapData.title;
				itemHierarchy.index = i;
				// Press and release toggle the scroll's interactivity; a click starts a spin.
				EventDelegate.Add(itemHierarchy.trigger.onPress, HandlePressCasinoItem);
				EventDelegate.Add(itemHierarchy.trigger.onRelease, HandleReleaseCasinoItem);
				EventDelegate.Add(itemHierarchy.trigger.onClick, HandleClickOnCasinoItem);
				_items.Add(itemHierarchy);

				// Only registers the card's icon; loading starts once for all cards after the
				// loop.
				_catalogLoader.Add(itemHierarchy.GetComponent<UIWidget>(), itemHierarchy.icon, _catalogLoader.Check(mapData.large_icon, mapData.GetFullLargeIconPath));
			}

			_catalogLoader.Load();
		}

		/// <summary>
		/// Resets any previous scroll glow, shows the scroll glow, hides the end glow and plays
		/// casino_scroll_glow forward without disabling it at the end.
		/// </summary>
		private void PlayFairAnimation()
		{
			if (_glowScrollAnimation != null)
			{
				_glowScrollAnimation.Reset();
			}

			_casinoHierarchy.glowScrollAnimator.gameObject.SetActive(true);
			_casinoHierarchy.glowEnd.gameObject.SetActive(false);

			_glowScrollAnimation = ActiveAnimation.Play(_casinoHierarchy.glowScrollAnimator, "casino_scroll_glow", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
		}

		private void StopFairAnimation()
		{
			// The scroll glow is hidden after durationFast × timeCoeffFairAnimation rather than at
			// once; durationFast 2 and a coefficient of 0.5 hide it after 1.
			UnityTimer waitTimer = new UnityTimer(_casinoHierarchy.loopScroll.durationFast * _casinoHierarchy.timeCoeffFairAnimation, true);
			waitTimer.Completeted += () => _casinoHierarchy.glowScrollAnimator.gameObject.SetActive(false);
		}

		private void PlayGlowEndAnimation()
		{
			// Shows the end glow now; the timer plays the second reel-stop sound 3.1 later.
			_casinoHierarchy.glowEnd.gameObject.SetActive(true);

			UnityTimer waitTimer = new UnityTimer(3.1f, true);
			waitTimer.Completeted += () => SoundProvider.PlaySingleSound2D((int) SoundDb.LOBBY_SLOT_REEL_STOP2);
		}

		private void RemoveItemsHandlers()
		{
			// Mirrors the three EventDelegate.Add calls in FillItems.
			foreach (CasinoWidgetItemHierarchy itemHierarchy in _items)
			{
				EventDelegate.Remove(itemHierarchy.trigger.onPress, HandlePressCasinoItem);
				EventDelegate.Remove(itemHierarchy.trigger.onRelease, HandleReleaseCasinoItem);
				EventDelegate.Remove(itemHierarchy.trigger.onClick, HandleClickOnCasinoItem);
			}
		}

		#endregion
	}
}
