/*
 * Turns the HUD melee attack button on while an enemy is within the equipped melee item's radius.
 * After data loads, it hides the button and looks up the melee item in slot group 'p'. It
 * subscribes to slot changes, player death and LateUpdate only if such an item exists. Slot
 * changes decide whether the per-frame scan may run, and the scan sends a button change to the HUD
 * only when the result differs from the last state. Other code reports whether an attack is in
 * progress through SendIsMeleeAttackProcessing.
 */
using System;
using EvriNex;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using UnityEngine;

public class MeleeAttackController : Singleton
{
    /// <summary>
    /// Initialised with an empty handler so it can be raised without a null check.
    /// </summary>
    public event Action<bool> OnMeleeAttackProcessingChange = isProcessing => { };

    public bool IsMeleeAttackProcessing => _isMeleeAttackProcessing;

    private GameEngineHudBroadcaster _hudBroadcaster;
    private MyPlayerManager _myPlayerManager;
    private PlayerModelsHolder _playersHolder;
    private UnityEvent _unityEvent;

    private SlotManager _slotManager;
    private ArtikulsEntries _artikulData;

    private bool _isActive;
    private bool _isPossibleToActive = true;
    private bool _isMeleeAttackProcessing;
    
    public override void Init()
    {
	    SingletonManager.Get(out _hudBroadcaster);
	    SingletonManager.Get(out _myPlayerManager);
	    SingletonManager.Get(out _playersHolder);
	    SingletonManager.Get(out _unityEvent);
	    SingletonManager.Get(out _slotManager);
    }

    public override void OnDataLoaded()
    {
        SetMeleeAttackButtonActive(false);
        InitMeleeWeapon();

        // Unsubscribing first keeps handlers from being added twice when data loads again.
        Unsubscribe();
        Subscribe();
    }

    private void InitMeleeWeapon()
    {
        // Picks the first non-empty slot whose item is known and has slot type MELEE, or null if
        // there is none.
        var activeSlot = _slotManager.slots['p'].Find(data => !data.IsEmpty && GameEngineContentMap.Artikuls.TryGetValue((int)data.artikul, out var currArticul) && currArticul.artikul_slot_type == (int)ArtikulSlotType.MELEE);

        if (activeSlot != null)
        {
            GameEngineContentMap.Artikuls.TryGetValue((int)activeSlot.artikul, out _artikulData);
        }
    }

    private void Subscribe()
    {
        // Without a melee item nothing is subscribed, so the button stays hidden.
        if (_artikulData == null)
        {
            return;
        }

        _hudBroadcaster.OnActiveSlotChanged += OnActiveSlotChanged;
        
        _myPlayerManager.model.Died += OnPlayerDied;
        _unityEvent.Subscribe(UnityEventType.LateUpdate, UnityUpdate);
    }

    private void Unsubscribe()
    {
        _hudBroadcaster.OnActiveSlotChanged -= OnActiveSlotChanged;
        
        _myPlayerManager.model.Died -= OnPlayerDied;
        _unityEvent.Unsubscribe(UnityEventType.LateUpdate, UnityUpdate);
    }  
    
    public override void Dispose()
    {
        Unsubscribe();
    }
    
    public void SendIsMeleeAttackProcessing( bool isProcessing )
    {
	    _isMeleeAttackProcessing = isProcessing;
	    OnMeleeAttackProcessingChange(isProcessing);
    }
    
    private void SetMeleeAttackButtonActive(bool isActive)
    {
        _isActive = isActive;
        _hudBroadcaster.SendMeleeAttackButtonActive(isActive);
        
        Log.Info("MeleeAttackController::SetMeleeAttackButtonActive isActive: {0}", isActive);
    }

    private void OnActiveSlotChanged(int artikulSlotType, ArtikulsEntries artikulData)
    {
		switch ((ArtikulSlotType) artikulSlotType)
		{
			case ArtikulSlotType.MELEE:
				// Selecting a melee item hides the button and pauses scanning, but only when no
				// attack is in progress.
				if (!_isMeleeAttackProcessing)
				{
					_isPossibleToActive = false;
					SetMeleeAttackButtonActive(false);
				}
                break;
			case ArtikulSlotType.BLOCK_1:
			case ArtikulSlotType.BLOCK_2:
			case ArtikulSlotType.BLOCK_3:
				// Block slots pause scanning but leave the button in its current state.
				_isPossibleToActive = false;
                break;
            default:
                // Any other slot type re-enables scanning.
                _isPossibleToActive = true;
                break;
        }
    }

    private void UnityUpdate()
    {
        var hasTargets = false;
        // A zero radius or a dead player skips the scan and leaves the button as it is.
        if (!_isPossibleToActive || _artikulData.melee_radius == 0 || _myPlayerManager.model.IsDead)
        {
	        return;
        }

        foreach (var keyValue in _playersHolder.models)
        {
            var model = keyValue.Value;

            // Only enemies that are seen by the camera and by the voxel check, alive, and not on
            // the player's team count as targets.
            if (!model.visibility.ByPlayerCamera || !model.visibility.ByVoxel || model.InMyPlayerTeam || model.IsDead)
            {
	            continue;   
            }

            // Compares squared distances to avoid a square root; e.g. radius 3 matches targets up
            // to squared distance 9.
            if ((model.InterpolatedPosition - _myPlayerManager.model.Position).sqrMagnitude <=
                _artikulData.melee_radius * _artikulData.melee_radius)
            {
                hasTargets = true;
                break;
            }
        }

        // Sending only on change keeps the HUD and the log from being hit every frame.
        if (_isActive != hasTargets)
        {
            Log.Info("MeleeAttackController::UnityUpdate isActive: {0}", hasTargets);
            SetMeleeAttackButtonActive(hasTargets);
        }
    }

    private void OnPlayerDied()
    {
        SetMeleeAttackButtonActive(false);
    }
}
