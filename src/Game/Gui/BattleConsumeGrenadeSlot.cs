/*
 * Grenade button implemented as a small state machine over weapon switching. A click or the G key
 * starts a throw when ammo remains, no melee attack is in progress, and the slot is idle and
 * unlocked: it remembers the selected slot, selects the grenade and locks. When the HUD reports
 * the grenade in hand, the next frame starts a cooldown timer and sends a press of the action
 * button, then a release one frame later, and begins the unlock sweep. After the cooldown and
 * action 6, the previous slot is selected again, and its equip returns the state to Idle.
 */
using DG.Tweening;
using UnityEngine;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Managers;
using EvriNex.Models;
using CraftyNetworkEngine;
using EvriNex;
using EvriNex.Player;
using Game.Tutorial;


namespace Game.Gui
{
	public sealed class BattleConsumeGrenadeSlot : BattleConsumeSlot
	{
		/// <summary>
		/// States run in the declared order, and OnDisable depends on that order through its range
		/// check, so any new waiting state must stay between WaitForGrenadeEquip and
		/// WaitForLastWeaponEquip.
		/// </summary>
		private enum State
		{
			Idle,
			WaitForGrenadeEquip,
			WaitForCooldown,
			WaitForCooldownCompleted,
			WaitForLastWeaponEquip
		}

		public UISprite lockSprite;

		private BattleConsumeGrenadeSlot.State _state;

		private GameEngineHudBroadcaster _hudBroadcaster;
		private SlotManager _slotManager;
		private InputManager _inputManager;
		private MyPlayerManager _myPlayerManager;
		private MeleeAttackController _meleeAttackController;

		private bool _isClicked;

		/// <summary>
		/// The same argument object is reused for every press and release sent to the HUD
		/// broadcaster.
		/// </summary>
		private readonly BoolEventArguments _eventBoolTure = new BoolEventArguments(true);

		/// <summary>
		/// The slot that was selected before the grenade; it is restored after the throw or on
		/// disable.
		/// </summary>
		private SlotData _prevSlotData;
		private UnityTimer _cooldownTimer;

		private bool _isLock;
		public bool IsLock { get { return _isLock; } }

		private Sequence _lockSequence;

		private bool _isMeleeAttackProcessing;

		private void OnEnable()
		{
			SingletonManager.Get(out _myPlayerManager);
			SingletonManager.Get(out _hudBroadcaster);
			SingletonManager.Get(out _slotManager);
			SingletonManager.Get(out _inputManager);

			//я вот тут добавил TryGet, так как возникает ошибка, связанная с тем что в неподходящей сцене вызывается OnEnable скрипта
			//Вообще OnEnable должен вызываться только при рендере окна, а не всегда когда висит на нем
			if (SingletonManager.TryGet(out _meleeAttackController))
			{
				_meleeAttackController.OnMeleeAttackProcessingChange += OnMeleeAttackProcessingChange;
			}

			_inputManager.ButtonPressed += OnButtonPressed;
			_hudBroadcaster.OnMyPlayerHandItemSwitched += OnMyPlayerHandItemSwitched;
			_hudBroadcaster.OnActionChanged += OnActionChanged;
			_myPlayerManager.model.Died += OnPlayerDied;

			_isLock = false;
			lockSprite.gameObject.SetActive(false);
			_isMeleeAttackProcessing = false;
		}

		private void OnDisable()
		{
			_inputManager.ButtonPressed -= OnButtonPressed;
			_hudBroadcaster.OnMyPlayerHandItemSwitched -= OnMyPlayerHandItemSwitched;
			_hudBroadcaster.OnActionChanged -= OnActionChanged;
			_myPlayerManager.model.Died -= OnPlayerDied;

			if (_meleeAttackController != null)
			{
				_meleeAttackController.OnMeleeAttackProcessingChange -= OnMeleeAttackProcessingChange;
			}

			//предотвращает несколько последовательных использований гранат, в случае когда одновременно нажата и кнопка атаки и кнопка гранаты 
			if (_state >= State.WaitForGrenadeEquip &&
			    _state <= State.WaitForLastWeaponEquip)
			{
				DestroyTimers();
				_slotManager.SelectSlot(_prevSlotData, false);
				_state = State.Idle;
				_isMeleeAttackProcessing = false;
			}
		}

		public override void OnSlotClick()
		{
			Log.Info("[BattleConsumeGrenadeSlot::OnSlotClick] Click, current state = " + _state);
			Log.Info("[BattleConsumeGrenadeSlot::OnSlotClick] OnSlotClick, c_isMeleeAttackProcessing = " + _isMeleeAttackProcessing);

			if (_isLock)
			{
				Log.Info("[BattleConsumeGrenadeSlot::OnSlotClick] is locked");
				return;
			}

			int amming = slotData.ammo + slotData.allAmmo;
			// Loaded and reserve counts are summed, so reserve grenades allow a throw even when
			// ammo is 0; only the lock check returns early, so base.OnSlotClick still raises
			// OnSlotSelect when this condition fails.
			if (amming > 0 && _state == State.Idle && _isMeleeAttackProcessing == false)
			{
				Log.Info("[BattleConsumeGrenadeSlot::OnSlotClick] Hell is began");

				_prevSlotData = _slotManager.SelectedSlot;
				_state = State.WaitForGrenadeEquip;
				_slotManager.SelectSlot(slotData, false);

				_isLock = true;
			}

			base.OnSlotClick();
		}


		private void OnMyPlayerHandItemSwitched(int artikulId)
		{
			Log.Info("[BattleConsumeGrenadeSlot::OnMyPlayerHandItemSwitched] start to switch item");

			// The previous weapon being back in hand ends the sequence.
			if (_state == State.WaitForLastWeaponEquip && artikulId == _prevSlotData.artikul)
			{
				Log.Info("[BattleConsumeGrenadeSlot::OnMyPlayerHandItemSwitched] Some shit has happened");

				_state = State.Idle;
				return;
			}

			if (_state != State.WaitForGrenadeEquip)
			{
				Log.Info("[BattleConsumeGrenadeSlot::OnMyPlayerHandItemSwitched] doesnt wait a grenade equip(state: {0})",
					_state);
				return;
			}

			// While waiting, equip events for other items are ignored.
			if (artikulId != slotData.artikul)
			{
				return;
			}

			// The cooldown and the button press are deferred one frame after the equip event.
			UnityEvent.OnNextUpdate(DelayedStart);
			TutorialController.ProcessEvent(TutorialEventType.BattlePlayerUseGrenade);
		}

		private void OnPlayerDied()
		{
			// Death clears the lock but leaves _state and any running sweep untouched.
			_isLock = false;
			lockSprite.gameObject.SetActive(false);
		}

		private void StartUnlock()
		{
			lockSprite.fillAmount = 1;
			lockSprite.gameObject.SetActive(true);

			_lockSequence = DOTween.Sequence();

			_lockSequence.Insert(0, DOTween.To(delegate(float s)
			{
				lockSprite.fillAmount = s;
			}, 1, 0, artikulData.reload_time + 1));

			_lockSequence.OnComplete(() =>
			{
				_lockSequence = null;
				_isLock = false;
				lockSprite.gameObject.SetActive(false);
			});
		}

		private void DelayedStart()
		{
			Log.Info("[BattleConsumeGrenadeSlot::DelayedStart] run cooldown timer");

			// The timer lasts the entry's cooldown, and its completion runs CompleteCoolDown.
			_cooldownTimer = new UnityTimer(artikulData.cooldown, true, false);
			_cooldownTimer.Completeted += CompleteCoolDown;
			_state = State.WaitForCooldown;

			// Press and release are sent in separate frames, so the HUD sees a distinct press
			// followed by a release.
			_hudBroadcaster.SendActionButtonPressed(_eventBoolTure);

			UnityEvent.OnNextUpdate(() =>
			{
				_hudBroadcaster.SendActionButtonReleased(_eventBoolTure);
				StartUnlock();
			});
		}

		private void CompleteCoolDown()
		{
			Log.Info("[BattleConsumeGrenadeSlot::CompleteCoolDown] complete cooldown timer");

			_state = State.WaitForCooldownCompleted;
			DestroyTimers();

			// Calls the handler directly with action 6, which passes its check because the state
			// was just set.
			OnActionChanged(6);
		}

		private void OnActionChanged(int playerAction)
		{
			// Acts only once the cooldown has completed and action 6 is reported; every other call
			// is ignored.
			if (_state != State.WaitForCooldownCompleted ||
			    playerAction != 6)
			{
				return;
			}

			Log.Info("[BattleConsumeGrenadeSlot::OnActionChanged] action changed");

			DestroyTimers();

			_state = State.WaitForLastWeaponEquip;
			_slotManager.SelectSlot(_prevSlotData, false);
		}

		private void OnMeleeAttackProcessingChange(bool isProcessing)
		{
			_isMeleeAttackProcessing = isProcessing;
		}

		private void OnButtonPressed(object sender, InputEventArgs e)
		{
			if (e.keyCode == KeyCode.G)
			{
				OnSlotClick();
			}
		}

		private void DestroyTimers()
		{
			if (_cooldownTimer != null)
			{
				Log.Info("[BattleConsumeGrenadeSlot::DestroyTimers] destroy timer");

				// Unhooking and nulling the timer lets this be called repeatedly, from
				// CompleteCoolDown, OnActionChanged and OnDisable.
				_cooldownTimer.Completeted -= CompleteCoolDown;
				_cooldownTimer.Stop();
				_cooldownTimer = null;
			}
		}
	}
}
