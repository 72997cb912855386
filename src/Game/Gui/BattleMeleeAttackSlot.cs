/*
 * Runs one melee use from the slot: a click or the X key saves the selected slot, selects the
 * melee slot and locks it. When the hand switches while the slot waits for the melee equip, the
 * next update starts a cooldown timer and sends a one-update press of the action button. After the
 * cooldown, the code reselects the saved slot, clears the processing flag and waits for the saved
 * artikul to return to the hand. Separately, a DOTween sequence drains the lock sprite and clears
 * the lock, and a player death clears it at once.
 */
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

namespace Game.Gui
{
  public sealed class BattleMeleeAttackSlot : BattleConsumeSlot
  {
    /// <summary>
    /// Steps of one melee use in the order they are entered; OnDisable compares them by order, so
    /// the members must stay in this sequence.
    /// </summary>
    private enum State
    {
      Idle,
      WaitForMeleeEquip,
      WaitForCooldown,
      WaitForCooldownCompleted,
      WaitForLastWeaponEquip,
    }

    /// <summary>
    /// Shown only while the slot is locked; its fillAmount drains from 1 to 0 over the lock.
    /// </summary>
    public UISprite lockSprite;
    private BattleMeleeAttackSlot.State _state = BattleMeleeAttackSlot.State.Idle;
    private GameEngineHudBroadcaster _hudBroadcaster;
    private SlotManager _slotManager;
    private InputManager _inputManager;
    private MyPlayerManager _myPlayerManager;
    private MeleeAttackController _meleeAttackController;
    private bool _isClicked;
    /// <summary>
    /// Slot selected before the use began; it is reselected when the use ends or the slot is
    /// disabled mid-use, and its artikul is matched to detect the return.
    /// </summary>
    private SlotData _prevSlotData;
    private UnityTimer _cooldownTimer;
    /// <summary>
    /// True from an Idle click until the lock sequence completes or the player dies; while true,
    /// clicks and the X key do nothing.
    /// </summary>
    private bool _isLock = false;
    private Sequence _lockSequence;
    /// <summary>
    /// One instance is reused for both the press and the release broadcasts.
    /// </summary>
    private readonly BoolEventArguments _eventBoolTure = new BoolEventArguments(true);

    public bool IsLock
    {
      get
      {
        return this._isLock;
      }
    }

    private void OnEnable()
    {
      // Singletons are fetched on every enable. MeleeAttackController uses TryGet, so it may stay
      // null, and its calls are then skipped.
      SingletonManager.Get<MyPlayerManager>(out _myPlayerManager);
      SingletonManager.Get<GameEngineHudBroadcaster>(out _hudBroadcaster);
      SingletonManager.Get<SlotManager>(out _slotManager);
      SingletonManager.Get<InputManager>(out _inputManager);
      SingletonManager.TryGet<MeleeAttackController>(out _meleeAttackController);
      _inputManager.ButtonPressed += this.OnButtonPressed;
      _hudBroadcaster.OnMyPlayerHandItemSwitched += this.OnMyPlayerHandItemSwitched;
      _hudBroadcaster.OnActionChanged += this.OnActionChanged;
      _myPlayerManager.model.Died += OnPlayerDied;
      _isLock = false;
      lockSprite.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
      _inputManager.ButtonPressed -= this.OnButtonPressed;
      _hudBroadcaster.OnMyPlayerHandItemSwitched -= this.OnMyPlayerHandItemSwitched;
      _hudBroadcaster.OnActionChanged -= this.OnActionChanged;
      _myPlayerManager.model.Died -= OnPlayerDied;
      // Only the three middle states hold the melee slot selected or a timer, so disabling here
      // stops the timer, reselects the saved slot and clears the processing flag; in
      // WaitForLastWeaponEquip that return is already under way and is left alone.
      if (this._state >= BattleMeleeAttackSlot.State.WaitForMeleeEquip && this._state < BattleMeleeAttackSlot.State.WaitForLastWeaponEquip)
      {
        this.DestroyTimers();
        this._slotManager.SelectSlot(this._prevSlotData, false);
        this._meleeAttackController?.SendIsMeleeAttackProcessing(false);
        this._state = BattleMeleeAttackSlot.State.Idle;
      }
    }

    public override void OnSlotClick()
    {
      Log.Info($"[{nameof (BattleMeleeAttackSlot)}::{nameof (OnSlotClick)}] Click");

      if (this._isLock)
      {
        Log.Info($"[{nameof (BattleMeleeAttackSlot)}::{nameof (OnSlotClick)}] is locked");
        return;
      }

      // Only an Idle click starts a use; a click in any other unlocked state still reaches
      // base.OnSlotClick.
      if (this._state == BattleMeleeAttackSlot.State.Idle)
      {
        Log.Info($"[{nameof (BattleMeleeAttackSlot)}::{nameof (OnSlotClick)}] Hell is began");
        // Saved before the melee slot is selected, otherwise the melee slot itself would become
        // the slot to return to.
        this._prevSlotData = this._slotManager.SelectedSlot;
        this._state = BattleMeleeAttackSlot.State.WaitForMeleeEquip;
        this._meleeAttackController?.SendIsMeleeAttackProcessing(true);
        this._slotManager.SelectSlot(this.slotData, false);
        this._isLock = true;
      }

      base.OnSlotClick();
    }

    private void OnMyPlayerHandItemSwitched(int artikulId)
    {
      Log.Info($"[{nameof (BattleMeleeAttackSlot)}::{nameof (OnMyPlayerHandItemSwitched)}] start to switch item");
      // The hand holds the saved slot's artikul again, so the cycle ends and a new click can
      // start.
      if (this._state == BattleMeleeAttackSlot.State.WaitForLastWeaponEquip && artikulId == this._prevSlotData.artikul)
      {
        Log.Info($"[{nameof (BattleMeleeAttackSlot)}::{nameof (OnMyPlayerHandItemSwitched)}] Some shit has happened");
        this._state = BattleMeleeAttackSlot.State.Idle;
      }
      else
      {
        if (this._state != BattleMeleeAttackSlot.State.WaitForMeleeEquip)
        {
          Log.Info($"[{nameof (BattleMeleeAttackSlot)}::{nameof (OnMyPlayerHandItemSwitched)}] doesnt wait a melee equip (state: {this._state})");
        }
        else
        {
          // The cooldown and the action press start on the next update, not inside this callback.
          UnityEvent.OnNextUpdate(this.DelayedStart);
        }
      }
    }

    private void OnPlayerDied()
    {
      _isLock = false;
      lockSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// The lock lasts melee_cooldown plus one second: with melee_cooldown 2, fill goes from 1 to 0
    /// over 3 seconds, then the lock clears and the sprite hides.
    /// </summary>
    private void StartUnlock()
    {
      lockSprite.fillAmount = 1.0f;
      lockSprite.gameObject.SetActive(true);

      this._lockSequence = DOTween.Sequence();
      this._lockSequence.Insert(0f, DOTween.To((float s) => {
        lockSprite.fillAmount = s;
      }, 1.0f, 0.0f, artikulData.melee_cooldown + 1.0f));
      this._lockSequence.OnComplete(() => {
        this._lockSequence = null;
        this._isLock = false;
        lockSprite.gameObject.SetActive(false);
      });
    }

    /// <summary>
    /// Press now and release on the next update gives a one-update action press; the timer runs for
    /// artikulData.cooldown and leads to CompleteCoolDown.
    /// </summary>
    private void DelayedStart()
    {
      Log.Info($"[{nameof (BattleMeleeAttackSlot)}::{nameof (DelayedStart)}] run cooldown timer");
      this._cooldownTimer = new UnityTimer(artikulData.cooldown, true);
      this._cooldownTimer.Completeted += this.CompleteCoolDown;
      this._state = BattleMeleeAttackSlot.State.WaitForCooldown;
      this._hudBroadcaster.SendActionButtonPressed(this._eventBoolTure);
      UnityEvent.OnNextUpdate((System.Action) (() =>
      {
        this._hudBroadcaster.SendActionButtonReleased(this._eventBoolTure);
        StartUnlock();
      }));
    }

    private void CompleteCoolDown()
    {
      Log.Info($"[{nameof (BattleMeleeAttackSlot)}::{nameof (CompleteCoolDown)}] complete cooldown timer");
      this._state = BattleMeleeAttackSlot.State.WaitForCooldownCompleted;
      this.DestroyTimers();
      // Calls the handler directly with 6, so the return to the saved slot happens right after the
      // cooldown without waiting for a broadcast.
      this.OnActionChanged(6);
    }

    private void OnActionChanged(int playerAction)
    {
      // Acts only after the cooldown has finished and only for action 6, whether it comes from the
      // broadcaster or from CompleteCoolDown.
      if (this._state != BattleMeleeAttackSlot.State.WaitForCooldownCompleted || playerAction != 6)
        return;
      Log.Info($"[{nameof (BattleMeleeAttackSlot)}::{nameof (OnActionChanged)}] action changed");
      this.DestroyTimers();
      this._state = BattleMeleeAttackSlot.State.WaitForLastWeaponEquip;
      this._slotManager.SelectSlot(this._prevSlotData, false);
      this._meleeAttackController?.SendIsMeleeAttackProcessing(false);
    }

    private void OnButtonPressed(object sender, InputEventArgs e)
    {
      // The X key goes through OnSlotClick, so the same lock and state checks apply as for a
      // click.
      if (e.keyCode != KeyCode.X)
        return;
      this.OnSlotClick();
    }

    private void DestroyTimers()
    {
      // Unhooks before stopping and clears the field, so repeated calls do nothing and this timer
      // no longer reaches CompleteCoolDown.
      if (this._cooldownTimer == null)
        return;
      Log.Info($"[{nameof (BattleMeleeAttackSlot)}::{nameof (DestroyTimers)}] destroy timer");
      this._cooldownTimer.Completeted -= this.CompleteCoolDown;
      this._cooldownTimer.Stop();
      this._cooldownTimer = (UnityTimer) null;
    }
  }
}
