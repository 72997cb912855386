/*
 * Routes tutorial events to hint steps and keeps at most one step current. Events arrive through
 * the static ProcessEvent or from HUD switches, which are turned into lobby, inventory or battle
 * events. Each event first asks the current step whether it may be released. If it may, the steps
 * listed for that event are tried in order on the next update, and the first whose Process
 * succeeds becomes current. The TutorialEnvironmentWrapper built in Init gives every step the
 * widget, the UI extractors, the saved state and the player managers.
 */
using System;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Managers;
using EvriNex.Player;

namespace Game.Tutorial
{
	/// <summary>
	/// Bag of services passed to every step's Process, TryRelease and Release. The controller fills
	/// it once in Init, and all steps share that one instance.
	/// </summary>
	public sealed class TutorialEnvironmentWrapper
	{
		public TutorialWidgetController widgetController;
		public TutorialLobbyUIElementsExtractor lobbyUIWidgetExtractor;
		public TutorialInventoryUIElementsExtractor inventoryUIWidgetExtractor;
		public TutorialShopUIElementsExtractor shopUIWidgetExtractor;
		public TutorialBattleUIElementsExtractor battleUIWidgetExtractor;
	
		public TutorialStateController storageState;
		public StatisticsManager statistics;
		public MyPlayerManager myPlayerManager;
		public SlotManager slotManager;
		public TutorialController tutorialController;
	}

	public sealed class TutorialController : PermanentSingleton
	{
		/// <summary>
		/// Steps for each event, tried in list order; the first step whose Process returns true
		/// wins, so earlier entries take priority. Each list holds its own instances, so the two
		/// TutorialStepUpgrade5 entries are separate objects.
		/// </summary>
		private readonly Dictionary<TutorialEventType, List<TutorialStep>> _mapSteps;

		private HudStateSwitcher _hudStateSwitcher;
		private TutorialEnvironmentWrapper _environmet;

		private TutorialStep _currentStep;
		/// <summary>
		/// Set together with _currentStep, but it survives a release unless the step's Release
		/// returns true.
		/// </summary>
		private TutorialStep _prevStep;

		public TutorialController()
		{
			_mapSteps = new Dictionary<TutorialEventType, List<TutorialStep>>()
			{
				{ TutorialEventType.EnterLobby, new List<TutorialStep>() { new TutorialStepEnterBattle(), new TutorialStepUpgrade0(), new TutorialStepUpgrade7()}},
				{ TutorialEventType.EnterInventory, new List<TutorialStep>() { new TutorialStepUpgrade2(), new TutorialStepUpgrade6()}},
				{ TutorialEventType.EnterShop, new List<TutorialStep> { new TutorialStepUpgrade3(), new TutorialStepUpgrade5()}},
				{ TutorialEventType.EnterShopUpgrade, new List<TutorialStep> { new TutorialStepUpgrade4(), new TutorialStepUpgrade5()}},
				{ TutorialEventType.BattlePlayerMinHealthAchieved, new List<TutorialStep> { new TutorialStepUseAid()}},
				{ TutorialEventType.BattlePlayerTargetEnemy, new List<TutorialStep> { new TutorialStepUseGrenade()}},
				{ TutorialEventType.BattlePlayerOutOfAllAmmo, new List<TutorialStep> { new TutorialStepChangeWeapon()}},
				{ TutorialEventType.BattlePlayerHoldWeaponButton, new List<TutorialStep> { new TutorialStepSelectNextWeapon()}},
			};
		}

		public TutorialStep CurrentStep => _currentStep;
		public TutorialStep PrevStep => _prevStep;

		/// <summary>
		/// Static entry point for raising an event. It does nothing when no TutorialController is
		/// registered with SingletonManager.
		/// </summary>
		public static void ProcessEvent(TutorialEventType eventType)
		{
			if (SingletonManager.TryGet(out TutorialController ctrl))
			{
				ctrl.ProcessEventInternal(eventType);
			}
		}

		public override void Init()
		{
			SingletonManager.Get(out _hudStateSwitcher);
			SingletonManager.Get(out StatisticsManager statisticsManager);
			SingletonManager.Get(out MyPlayerManager playerManager);
			SingletonManager.Get(out SlotManager slotsManager);
			_environmet = new TutorialEnvironmentWrapper()
			{
				widgetController = new TutorialWidgetController(),
				lobbyUIWidgetExtractor = new TutorialLobbyUIElementsExtractor(),
				inventoryUIWidgetExtractor = new TutorialInventoryUIElementsExtractor(),
				shopUIWidgetExtractor = new TutorialShopUIElementsExtractor(),
				battleUIWidgetExtractor = new TutorialBattleUIElementsExtractor(),
				storageState = new TutorialStateController(),
				statistics = statisticsManager,
				myPlayerManager = playerManager,
				slotManager = slotsManager,
				tutorialController = this,
			};
		}

		/// <summary>
		/// Dereferences _environmet and _hudStateSwitcher, which Init stores, so Init must run
		/// first.
		/// </summary>
		public override void OnLogicLoaded()
		{
			_environmet.widgetController.Init();
			_environmet.storageState.Init();
			
			_hudStateSwitcher.Changed += OnHudSwitched;
		}

		public override void Dispose()
		{
			_hudStateSwitcher.Changed -= OnHudSwitched;
		}

		private void ProcessEventInternal(TutorialEventType eventType)
		{
			Action offWidget = () =>
			{
				_environmet.widgetController.IsActive = false;
			};					
			// When the current step refuses release, the event is dropped and the widget stays as
			// it is.
			if (ReleaseCurrentStep(_environmet, eventType) == false)
			{
				return;
			}
			if (eventType == TutorialEventType.None)
			{
				offWidget();
				return;
			}
			
			// Step lookup is deferred to the next update. Example: EnterLobby tries
			// TutorialStepEnterBattle, then TutorialStepUpgrade0, then TutorialStepUpgrade7. An
			// event with no list, such as EnterBattle, hides the widget.
			UnityEvent.OnNextUpdate(() =>
			{
				List<TutorialStep> steps;
				if (_mapSteps.TryGetValue(eventType, out steps) == false)
				{
					offWidget();
					return;
				}
				
				foreach (var step in steps)
				{
					if (step.Process(_environmet))
					{
						_currentStep = step;
						_prevStep = step;
						return;
					}
				}

				// Hides the widget only if no step is current when this callback runs.
				if (_currentStep == null)
				{
					offWidget();
				}

			});
		}
		
		private void OnHudSwitched()
		{
			TutorialEventType eventType = TutorialEventType.None;
			// Masks are tested lobby first, then inventory, then battle, and the first one
			// contained wins. No match gives None, which releases the current step and hides the
			// widget.
			if (_hudStateSwitcher.SelectedType.Contains(1677745184L))
			{
				eventType = TutorialEventType.EnterLobby;
			}
			else if (_hudStateSwitcher.SelectedType.Contains(134234112L))
			{
				eventType = TutorialEventType.EnterInventory;
			}
			else if (_hudStateSwitcher.SelectedType.Contains(9216007L))
			{
				eventType = TutorialEventType.EnterBattle;
			}
			
			ProcessEventInternal(eventType);
		}

		/// <summary>
		/// Returns true when no step is current or the current step accepts release. Release's
		/// return value decides whether _prevStep is cleared. For TutorialStepUseAid,
		/// BattlePlayerUseAidConsumable returns true and clears it, while any other accepted event
		/// returns false and leaves it set.
		/// </summary>
		private bool ReleaseCurrentStep(TutorialEnvironmentWrapper environment, TutorialEventType eventType)
		{
			if (_currentStep == null)
			{
				return true;
			}

			if (_currentStep.TryRelease(environment, eventType))
			{
				bool isForceRelease = _currentStep.Release(environment, eventType);
				if (isForceRelease)
				{
					_prevStep = null;
				}
				_currentStep = null;
				return true;
			}
			return false;
		}
	}
}
