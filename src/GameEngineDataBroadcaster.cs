/*
 * Connects the game's player, slot and content managers to the voxel engine. Init collects the
 * singletons, OnDataLoaded applies the interaction distance, starts a per-frame trigger test and
 * hooks model add and remove events, and OnLogicLoaded hooks player contact, projectile, dig and
 * slot events and gives the voxel interaction the instrument's damage and build checks. Slot
 * changes recompute which voxel the held artikul builds and turn voxel interaction off for ranged
 * items or slot type 3. Dig events set the player model's uiAction, destroyed voxels add wear to
 * the selected slot, and Dispose removes the handlers again.
 */
using System;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Logic;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using CraftyVoxelEngine;
using CraftyVoxelEngine.FX;

/// <summary>
/// Singleton has the following lifecycle:
/// <br/> 1. Initialization - filled with data from precalculated template
/// <br/> 2. OnDataLoaded - received external data that can be calculated before some heavy content load
/// <br/> 3. OnLogicLoaded - all calculations are complete, some logic can be performed
/// </summary>
public class GameEngineDataBroadcaster : Singleton
{
    /// <summary>
    /// Bank window is required to be opened via GameEngineBroadcaster
    /// </summary>
    public event Action BankWindowRequired;

    /// <summary>
    /// Starts with an empty handler, so ReportNicknameWindowRequired can invoke it with no
    /// subscribers; code outside the class can only add or remove handlers, so the initial one
    /// stays.
    /// </summary>
    public event Action<EvriNex.Managers.SelectorType, Action> NicknameWindowRequired = (windowType, callback) => { };

    /// <summary>
    /// Filled in Init from SingletonManager; only unityEvent_ is fetched with Get, the rest with
    /// TryGet, so most handlers null-check them. voxelInteraction_ is set only in OnLogicLoaded.
    /// </summary>
    private EvriNex.Infrastructure.GameEngineBindings gameEngineBindings_;
    private EvriNex.InstrumentInteraction instrumentInteraction_;
    private MyPlayerManager myPlayerManager_;
    private EvriNex.PlayerModelsHolder playerModelsHolder_;
    private RaycastManager raycastManager_;
    private SlotManager slotManager_;
    private UnityEvent unityEvent_;
    private VoxelEngine voxelEngine_;
    private VoxelInteraction voxelInteraction_;
    private VoxelInteractionEffects voxelInteractionEffects_;

    public override void Dispose()
    {
        // AnySlotUpdated is static, so the handler is removed without a guard; removing a delegate
        // that is not subscribed leaves the event unchanged.
        SlotLogic.AnySlotUpdated -= HandleAnySlotUpdated;

        // The player's entity and controller may not exist, so each link is checked before
        // unhooking.
        if (myPlayerManager_ != null && myPlayerManager_.entity != null && myPlayerManager_.entity.Controller != null)
        {
            if (myPlayerManager_.entity.Controller.ActionsHandler != null)
            {
                myPlayerManager_.entity.Controller.ActionsHandler.ContactHappened -= HandleContactHappened;
            }

            myPlayerManager_.entity.Controller.ProjectileHitHappened -= ProjectileHitHappened;
        }

        if (voxelEngine_ != null && voxelInteraction_ != null)
        {
            voxelInteraction_.VoxelDestroyed -= HandleVoxelDestroyed;
            voxelInteraction_.DigStarted -= HandleDigStart;
            voxelInteraction_.DigEnded -= HandleDigEnd;
        }

        if (playerModelsHolder_ != null)
        {
            playerModelsHolder_.ModelAdded -= HandleModelAdded;
            playerModelsHolder_.ModelWillBeRemoved -= HandleModelRemoved;
        }

        if (slotManager_ != null)
        {
            slotManager_.OnActiveSlotChanged -= UpdateHandItem;
            SlotLogic.AnySlotUpdated -= HandleAnySlotUpdated;
        }

        if (unityEvent_ != null)
        {
            unityEvent_.Unsubscribe(UnityEventType.Update, UnityUpdate);
        }
    }

    public override void Init()
    {
        // OnDataLoaded subscribes to unityEvent_ without a null check, so this lookup uses Get
        // rather than TryGet.
        SingletonManager.Get(out unityEvent_);
        SingletonManager.TryGet(out myPlayerManager_);
        SingletonManager.TryGet(out slotManager_);
        SingletonManager.TryGet(out raycastManager_);
        SingletonManager.TryGet(out instrumentInteraction_);
        SingletonManager.TryGet(out voxelInteractionEffects_);
        SingletonManager.TryGet(out gameEngineBindings_);
        SingletonManager.TryGet(out voxelEngine_);
        SingletonManager.TryGet(out playerModelsHolder_);
    }

    public override void OnDataLoaded()
    {
        // The raycast distance is taken from the craft settings only when both the settings and
        // the raycast manager are present; otherwise it keeps its own value.
        if (GameEngineContentMap.CraftSettings != null && raycastManager_ != null)
        {
            raycastManager_.distance = GameEngineContentMap.CraftSettings.interactionDistance;
        }

        // Drives UnityUpdate every frame until Dispose unsubscribes it.
        unityEvent_.Subscribe(UnityEventType.Update, UnityUpdate);

        // The model handlers forward to the voxel interaction only after OnLogicLoaded has set
        // voxelInteraction_; until then they do nothing.
        TrySubscribeForModels();
    }

    public override void OnLogicLoaded()
    {
        // The local player's controller reports hand contacts and projectile hits, which are
        // passed on to the voxel interaction.
        if (myPlayerManager_ != null)
        {
            myPlayerManager_.entity.Controller.ActionsHandler.ContactHappened += HandleContactHappened;
            myPlayerManager_.entity.Controller.ProjectileHitHappened += ProjectileHitHappened;
        }

        // Retries the lookup in case the voxel engine was not registered when Init ran.
        if (voxelEngine_ != null || SingletonManager.TryGet(out voxelEngine_))
        {
            voxelInteraction_ = voxelEngine_.interaction;

            voxelInteraction_.VoxelDestroyed += HandleVoxelDestroyed;
            voxelInteraction_.DigStarted += HandleDigStart;
            voxelInteraction_.DigEnded += HandleDigEnd;

            // The voxel interaction calls these back to ask the held instrument for its damage and
            // whether it can build.
            voxelInteraction_.SetInstrumentInteraction(instrumentInteraction_.GetToolDamage, instrumentInteraction_.CanBuild);
        }

        if (slotManager_ != null)
        {
            slotManager_.OnActiveSlotChanged += UpdateHandItem;
            SlotLogic.AnySlotUpdated += HandleAnySlotUpdated;
        }
    }

    public void ReportBankWindowRequired()
    {
        // Invoking an event with no subscribers would throw, so the missing window is logged
        // instead.
        if (BankWindowRequired == null)
        {
            Log.Error("Bank window is required, but event has no subscribers!");
            return;
        }

        BankWindowRequired();
    }

    public void ReportNicknameWindowRequired(SelectorType windowType, Action callback) =>
        NicknameWindowRequired(windowType, callback);

    private void HandleAnySlotUpdated(EvriNex.Models.SlotData slotData)
    {
        if (voxelInteraction_ != null)
        {
            // Maps the selected slot's artikul to its voxel id, or 0 when the artikul is not in
            // the content map.
            ushort artikulVoxelId = (ushort)(GameEngineContentMap.Artikuls.TryGetValue((int)slotManager_.SelectedSlot.artikul, out ArtikulsEntries content)
                ? content.voxel_id
                : 0);

            // The full refresh runs only when the build voxel changes: if the selected artikul
            // maps to voxel 5 and buildVoxelId is already 5, updates to other slots are ignored.
            if (voxelInteraction_.buildVoxelId != artikulVoxelId)
            {
                UpdateHandItem();
            }
        }
    }

    private void HandleDigEnd()
    {
        // Resets the value that HandleDigStart set to 2 while digging.
        myPlayerManager_.model.uiAction = 0;
    }

    private void HandleDigStart()
    {
        myPlayerManager_.model.uiAction = 2;
    }

    private void HandleContactHappened()
    {
        if (voxelInteraction_ != null)
        {
            if (gameEngineBindings_.useInstrumentNotificationManager != null)
            {
                // Durability is compared before the hit is processed by the voxel interaction.
                gameEngineBindings_.useInstrumentNotificationManager.CompareDurability();
            }

            // When the voxel interaction does not accept the hit, no effects are played.
            if (!voxelInteraction_.HandleHandHitHappend())
            {
                return;
            }

            if (voxelInteractionEffects_ != null)
            {
                voxelInteractionEffects_.MakeEffects(voxelInteraction_.current.Point, voxelInteraction_.current.Value, false, true);
            }
        }
    }

    private void HandleModelAdded(CraftyVoxelEngine.IDynamicObstacle model)
    {
        if (voxelInteraction_ != null)
        {
            voxelInteraction_.AddDynamic(model);
        }
    }

    private void HandleModelRemoved(CraftyVoxelEngine.IDynamicObstacle model)
    {
        if (voxelInteraction_ != null)
        {
            voxelInteraction_.RemoveDynamic(model);
        }
    }

    private void HandleVoxelDestroyed(VoxelEventArgs e)
    {
        // Wear is added only when the voxel settings know the destroyed voxel's previous value;
        // the slot's wear display is refreshed either way.
        if (voxelEngine_.Settings.GetData(e.PreviousValue, out VoxelData voxelData))
        {
            SlotLogic.AddDigWear(slotManager_.SelectedSlot, voxelData.Durability, voxelData.DurabilityTypeID);
        }

        slotManager_.UpdateSelectedSlotWear();
    }

    private void ProjectileHitHappened(UnityEngine.GameObject obj, VoxelKey key)
    {
        if (voxelInteraction_ != null)
        {
            voxelInteraction_.ProjectileHitHappened(obj, key);
        }
    }

    private void TrySubscribeForModels()
    {
        if (voxelEngine_ != null || SingletonManager.TryGet(out voxelEngine_))
        {
            if (playerModelsHolder_ != null || SingletonManager.TryGet(out playerModelsHolder_))
            {
                // Removing before adding keeps the handlers from being attached twice if this runs
                // more than once.
                playerModelsHolder_.ModelAdded -= HandleModelAdded;
                playerModelsHolder_.ModelWillBeRemoved -= HandleModelRemoved;
                playerModelsHolder_.ModelAdded += HandleModelAdded;
                playerModelsHolder_.ModelWillBeRemoved += HandleModelRemoved;
            }
        }
    }

    private void UnityUpdate()
    {
        if (myPlayerManager_ != null && voxelEngine_ != null)
        {
            // Tests the voxel trigger regions against the player's position each frame.
            voxelEngine_.TestTriggerRegion(myPlayerManager_.model.Position);
        }
    }

    public void SwitchArtikulToHideVoxel(bool doSwitch)
    {
        UpdateHandItem();
    }

    private void UpdateHandItem()
    {
        // content stays null when the artikul is not found, which the check below relies on.
        ushort artikulVoxelId = (ushort)(GameEngineContentMap.Artikuls.TryGetValue((int)slotManager_.SelectedSlot.artikul, out ArtikulsEntries content)
                ? content.voxel_id
                : 0);

        if (voxelInteraction_ != null)
        {
            voxelInteraction_.buildVoxelId = artikulVoxelId;
            // Interaction is re-enabled on every refresh, so switching from a ranged item back to
            // a block item turns it on again.
            voxelInteraction_.enabled = true;
        }

        // The instrument and the player model both track the selected artikul for tool damage,
        // build checks and the player's state.
        instrumentInteraction_.UpdateSelectedSlot(slotManager_.SelectedSlot.artikul);

        myPlayerManager_.model.SelectedArtikul = slotManager_.SelectedSlot.artikul;

        if (content != null)
        {
            // Ranged items and items with slot type 3 turn voxel interaction off, so they neither
            // dig nor build.
            if (content.ranged || content.artikul_slot_type == 3)
            {
                if (voxelInteraction_ != null)
                {
                    voxelInteraction_.enabled = false;
                }
            }
        }
    }
}
