/*
 * Links the HUD and game logic both ways. UI code calls the Send and Handle methods to raise
 * events, and changes from the player model, action handler, slot logic and input observer are
 * forwarded as events too. Init must run first to fetch dependencies. OnDataLoaded then subscribes
 * to the player and slot sources, and activation of the engine bindings adds the look-at and
 * active-slot subscriptions and pushes the current state. Most slot and player changes end in
 * UpdatePlayerHuds, which picks the slot type and articul sent through OnActiveSlotChanged, and
 * Dispose removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Infrastructure;
using EvriNex.Player;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Gui;
using EvriNex.Models;
using EvriNex.Logic;
using Extensions;

public class GameEngineHudBroadcaster : Singleton
{
    #region Local variables

    private GameEngineBindings gameEngineBindings_;
    private SlotManager        slotManager_;
    private MyPlayerManager    myPlayerManager_;
    private InputObserver      inputObserver_;

    /// <summary>
    /// These are the slot type ids announced for a hider when hidden and when not hidden.
    /// OnDataLoaded sets both to 3, so a hider currently announces the same id either way.
    /// </summary>
    private int                hiderVoxelWeaponType_;
    private int                hiderWeaponType_;

    #endregion

    #region Events

    #region UI Requests

    /// <summary>
    /// Every event starts with an empty handler, so raising it directly with no subscribers does
    /// not throw.
    /// </summary>
    public event Action<BoolEventArguments> OnActionButtonPressed = arg => { };

    public event Action<BoolEventArguments> OnActionButtonReleased = arg => { };

    public event Action OnReloadButtonPressed = () => { };

    public event Action OnZoomButtonPressed = () => { };

    public event Action<BoolEventArguments> OnMeleeAttackButtonActive = arg => { };

    public event Action<float> OnSetSpreadAimCoeff = coeff => { };

    /// <summary>
    /// Carries a slot type and an articul; the articul is null when the player is a hider.
    /// </summary>
    public event Action<int, ArtikulsEntries> OnActiveSlotChanged = (artikulSlotType, artikul) => { };

    public event Action<int> OnMyPlayerHandItemSwitched = i => { };

    public event Action<int> OnMyPlayerHandItemSwitchStarted = i => { };

    public event Action OnMeleeSlotClickAgain = () => { };

    public event Action<LookAtEventArgs> OnLookAtInteractive = arg => { };

    public event Action<float> OnPlayCooldown = time => { };

    public event Action<float> OnPlayReload = time => { };

    public event Action<BoolEventArguments> OnZoomScopeChanged = arg => { };

    public event Action<int> OnActionChanged = playerAction => { };

    public event Action OnMyPlayerDied = () => { };

    public event Action<List<BonusItem>> OnBonusChestRecived = bonusItems => { };

    #endregion

    #endregion

    #region Methods

    #region Singleton

    /// <summary>
    /// The model, entity and input observer are null-checked, but gameEngineBindings_ and
    /// slotManager_ are used directly, so Dispose expects Init to have run. Removing a handler that
    /// was never added, as when the bindings never activated, is a no-op.
    /// </summary>
    public override void Dispose()
    {
        gameEngineBindings_.Activated -= HandlerGameEngineBindingsActivate;

        if (myPlayerManager_ != null)
        {
            if (myPlayerManager_.model != null)
            {
                myPlayerManager_.model.OnHiddenChanged -= UpdatePlayerHuds;
                myPlayerManager_.model.SideChanged -= HandleMyPlayerSideChanged;
                myPlayerManager_.model.Died -= HandleMyPlayerDied;
            }

            if (myPlayerManager_.entity != null)
            {
                myPlayerManager_.entity.Controller.ActionsHandler.ActionChanged -= HandleActionChanged;
            }
        }

        SlotLogic.AnySlotUpdated           -= HandleAnySlotUpdated;

        if (inputObserver_ != null)
        {
            inputObserver_.LookingAtInteractive -= HandleLookAtInteractive;
        }

        slotManager_.OnActiveSlotChanged -= HandlerActiveSlotChanged;
    }

    public override void Init()
    {
        SingletonManager.Get(out gameEngineBindings_);
        SingletonManager.Get(out slotManager_);
        SingletonManager.Get(out myPlayerManager_);
        // TryGet: the input observer may be absent, so Dispose and
        // HandlerGameEngineBindingsActivate check it.
        SingletonManager.TryGet(out inputObserver_);
    }

    /// <summary>
    /// Unlike Dispose, this assumes the player model and entity already exist.
    /// </summary>
    public override void OnDataLoaded()
    {
        // The look-at and active-slot subscriptions wait for this activation rather than being
        // made here.
        gameEngineBindings_.Activated += HandlerGameEngineBindingsActivate;

        myPlayerManager_.model.OnHiddenChanged += UpdatePlayerHuds;
        myPlayerManager_.model.SideChanged += HandleMyPlayerSideChanged;
        myPlayerManager_.model.Died += HandleMyPlayerDied;

        myPlayerManager_.entity.Controller.ActionsHandler.ActionChanged += HandleActionChanged;

        SlotLogic.AnySlotUpdated += HandleAnySlotUpdated;

        hiderWeaponType_ = 3;
        hiderVoxelWeaponType_ = 3;
    }

    #endregion

    #region Public

    public void SendActionButtonPressed(BoolEventArguments arg)
    {
        OnActionButtonPressed(arg);
    }

    public void SendActionButtonReleased(BoolEventArguments arg)
    {
        OnActionButtonReleased(arg);
    }

    public void SendReloadButtonPressed()
    {
        OnReloadButtonPressed();
    }

    public void SendZoomButtonPressed()
    {
        OnZoomButtonPressed();
    }

    public void SendMeleeAttackButtonActive(bool isActive)
    {
        OnMeleeAttackButtonActive(new BoolEventArguments(isActive));
    }

    public void SendZoomScopeChanged(bool isActive)
    {
        OnZoomScopeChanged(new BoolEventArguments(isActive));
    }

    public void SendPlayReload(float time)
    {
        OnPlayReload(time);
    }

    public void SendPlayCooldown(float time)
    {
        OnPlayCooldown(time);
    }

    public void SetSpreadAimCoeff(float coeff)
    {
        OnSetSpreadAimCoeff(coeff);
    }

    public void HandleMyPlayerHandItemSwitchStarted(int articulId)
    {
        // The weapon-changing flag is set before listeners are notified, so they already see it
        // raised. HandleMyPlayerHandItemSwitched clears it in the same order.
        myPlayerManager_.model.isInWeaponChanging = true;

        OnMyPlayerHandItemSwitchStarted.SafeInvoke(articulId);
    }

    public void HandleMyPlayerHandItemSwitched(int articulId)
    {
        myPlayerManager_.model.isInWeaponChanging = false;

        OnMyPlayerHandItemSwitched.SafeInvoke(articulId);
    }

    public void HandleMeleeSlotClickAgain()
    {
        OnMeleeSlotClickAgain.SafeInvoke();
    }

    public void HandleBonusChestRecived(List<BonusItem> bonusItems)
    {
       OnBonusChestRecived.SafeInvoke(bonusItems);
    }

    #endregion

    #region Private

    /// <summary>
    /// The slot data is ignored, and any slot update triggers a full HUD refresh.
    /// </summary>
    private void HandleAnySlotUpdated(SlotData slotData)
    {
        UpdatePlayerHuds();
    }


    private void HandleMyPlayerSideChanged()
    {
        UpdatePlayerHuds();
    }

    private void HandlerActiveSlotChanged()
    {
        UpdatePlayerHuds();
    }

    private void HandleMyPlayerDied()
    {
        OnMyPlayerDied();
    }

    private void HandleLookAtInteractive(LookAtEventArgs arg)
    {
        OnLookAtInteractive(arg);
    }

    private void HandlerGameEngineBindingsActivate()
    {
        if (inputObserver_ != null)
        {
            inputObserver_.LookingAtInteractive += HandleLookAtInteractive;
        }
        slotManager_.OnActiveSlotChanged += HandlerActiveSlotChanged;

        // Raising the current state at once lets the HUD show the selected slot without waiting
        // for the first change.
        HandlerActiveSlotChanged();
    }

    private void UpdatePlayerHuds()
    {
        // Hiders ignore the selected slot entirely and announce a hider slot type with no articul.
        if (myPlayerManager_.model.IsHider == true)
        {
            int sourceID = myPlayerManager_.model.IsHidden == true ? hiderVoxelWeaponType_ : hiderWeaponType_;

            OnActiveSlotChanged(sourceID, null);
        }
        else
        {
            // The fallback works like this: an empty slot gives articul id 0, which becomes
            // HAND_ARTICUL_ID. If that id is not in Artikuls, or its entry has slot type 0, the
            // prebuilt handArtikul is used instead.
            int articulId = slotManager_.SelectedSlot.artikul;

            if (articulId == 0)
            {
                articulId = GameEngineContentMap.EngineConstants.HAND_ARTICUL_ID;
            }

            ArtikulsEntries articul;

            // The || short-circuits, so artikul_slot_type is only read from an entry that was
            // found.
            if (GameEngineContentMap.Artikuls.TryGetValue(articulId, out articul) == false || articul.artikul_slot_type == 0)
            {
                articul = GameEngineContentMap.EngineConstants.handArtikul;
            }

            OnActiveSlotChanged(articul.artikul_slot_type, articul);
        }
    }

    private void HandleActionChanged (int playerAction) {
        OnActionChanged(playerAction);
    }

    #endregion

    #endregion
}
