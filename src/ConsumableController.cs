/*
 * Sends requests to use consumable items, applies the server's replies to the local player's
 * health and slots, and then asks the server for the player's state about once per second.
 * OnDataLoaded has to run first: it looks up the collaborators, attaches the network and death
 * handlers, and caches the player's slots. Each use reply starts the polling, which hangs off the
 * Update event. Polling stops when a sync reply reports aidKitComplete == 1, when the player dies,
 * or when a battle stage below 5 is detected.
 */
using SolleTo.Infrastructure;
using Game.Server;
using RemoteData;
using RemoteData.Socket;

using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;

using CraftyMultiplayerEngine;
using CraftyNetworkEngine;

using System;
using System.Collections.Generic;


public class ConsumableController : Singleton
{
    /// <summary>
    /// Seconds between sync-state requests while polling; each send moves the deadline forward by
    /// exactly this step.
    /// </summary>
    public const float UpdateTime = 1.0f;

    /// <summary>
    /// The empty default handler lets the event be raised without a null check. It is raised only
    /// when the reply's artikulId is found in content.
    /// </summary>
    public event Action<ConsumableUseArgs> OnConsumableUsed = obj => { };

    private SlotManager _slotManager;
    private MyPlayerManager _myPlayerManager;
    private IPVPOnline _pvpOnline;
    private NetworkShopManager _networkShopManager;
    private UnityEvent _unityEvent;
    private IndianaPvpManager _pvpManager;

    /// <summary>
    /// Maps each artikul id to the first non-empty 'w' or 'p' slot holding it, and is rebuilt on
    /// every data load.
    /// </summary>
    private Dictionary<int, SlotData> _userSlots = new Dictionary<int, SlotData>();
    private float _nextUpdateTime = 0;

    public ConsumableController()
    {
    }

    /// <summary>
    /// Collaborators are fetched before Unsubscribe because it reads _myPlayerManager.model.
    /// Removing the handlers before adding them keeps a repeated load from attaching each one
    /// twice.
    /// </summary>
    public override void OnDataLoaded()
    {
        Log.Info("ConsumableController::OnDataLoaded");

        SingletonManager.Get(out _slotManager);
        SingletonManager.Get(out _myPlayerManager);
        SingletonManager.Get(out _pvpOnline);
        SingletonManager.Get(out _networkShopManager);
        SingletonManager.Get(out _unityEvent);
        SingletonManager.Get(out _pvpManager);

        Unsubscribe();
        Subscribe();

        CacheUserSlots();
    }

    private void Subscribe()
    {
        _pvpOnline.ConsumableUseResponseReceived += OnConsumableUseResponseReceived;
        _pvpOnline.PlayerSyncStateResponseReceived += OnPlayerSyncStateResponseReceived;
        _myPlayerManager.model.Died += OnPlayerDied;
    }

    private void Unsubscribe()
    {
        if (_pvpOnline != null)
        {
            _pvpOnline.ConsumableUseResponseReceived -= OnConsumableUseResponseReceived;
            _pvpOnline.PlayerSyncStateResponseReceived -= OnPlayerSyncStateResponseReceived;
        }
        _myPlayerManager.model.Died -= OnPlayerDied;
    }

    /// <summary>
    /// Only artikuls with type_id 6 are sent to the server. Unknown ids and other types are logged
    /// and dropped, and no message goes out.
    /// </summary>
    public void Use(int artikulId)
    {
        ArtikulsEntries artikulData;
        if (!GameEngineContentMap.Artikuls.TryGetValue(artikulId, out artikulData))
        {
            Log.Info("ConsumableController::Use > failed, no artikul");
            return;
        }
        if (artikulData.type_id != 6)
        {
            Log.Info("ConsumableController::Use > failed, not consumable");
            return;
        }
        _pvpOnline.SendConsumableUse(artikulId);
    }

    /// <summary>
    /// Health is set from the reply before OnConsumableUsed fires, so listeners already see the new
    /// value. A null slotUpdate leaves the slots as they are.
    /// </summary>
    private void OnConsumableUseResponseReceived(RemoteMessageEventArgs obj)
    {
        ConsumableUseResponse consumableUseResponse = obj.remoteMessage as ConsumableUseResponse;
        _myPlayerManager.model.HealthCurrent = consumableUseResponse.health;
        ArtikulsEntries artikulData;
        if (GameEngineContentMap.Artikuls.TryGetValue(consumableUseResponse.artikulId, out artikulData))
        {
            OnConsumableUsed(new ConsumableUseArgs
            {
                artikulData = artikulData
            });
        }
        if (consumableUseResponse.slotUpdate != null)
        {
            _networkShopManager.UpdateSlotsSocket(consumableUseResponse.slotUpdate);
        }

        SubscribeUpdate();
    }

    private void OnPlayerSyncStateResponseReceived(RemoteMessageEventArgs obj)
    {
        PlayerSyncStateResponse message = obj.remoteMessage as PlayerSyncStateResponse;
        _myPlayerManager.model.HealthCurrent = message.health;
        if (message.aidKitComplete == 1)
        {
            UnsubscribeUpdate();
        }
    }

    private void OnPlayerDied()
    {
        UnsubscribeUpdate();
    }

    /// <summary>
    /// Example: a reply at t = 10.3 sends at the first frame at or after 10.3, then 11.3, 12.3 and
    /// so on. The deadline grows by a fixed step rather than from the current time, so after a long
    /// stall one request goes out per frame until it catches up. Being in a battle stage below 5
    /// ends polling without sending.
    /// </summary>
    private void UnityUpdate()
    {
        if (UnityEngine.Time.time >= _nextUpdateTime)
        {
            int stageNumber = 0;
            bool inBattle = _pvpManager.IsBattleStage(out stageNumber);
            if (inBattle && stageNumber < 5)
            {
                UnsubscribeUpdate();
                return;
            }
            _nextUpdateTime += UpdateTime;
            _pvpOnline.SendMyPlayerSyncState();
        }
    }

    private void SubscribeUpdate()
    {
        // Setting the deadline to the current time makes the first request go out on the next
        // Update tick.
        _nextUpdateTime = UnityEngine.Time.time;
        _unityEvent.Subscribe(UnityEventType.Update, UnityUpdate);
    }

    private void UnsubscribeUpdate()
    {
        _unityEvent.Unsubscribe(UnityEventType.Update, UnityUpdate);
    }


    private void CacheUserSlots()
    {
        _userSlots.Clear();
        CacheUserSlotsForType('w');
        CacheUserSlotsForType('p');
    }

    /// <summary>
    /// Types missing from the slot manager add nothing. Empty slots are skipped, and a repeated
    /// artikul keeps the slot seen first, so 'w' wins over 'p'.
    /// </summary>
    private void CacheUserSlotsForType(char type)
    {
        if (!_slotManager.slots.ContainsKey(type))
        {
            return;
        }
        List<SlotData> slots = _slotManager.slots[type];
        foreach (SlotData slot in slots)
        {
            if (!slot.IsEmpty && !_userSlots.ContainsKey((int)slot.artikul))
            {
                _userSlots.Add((int)slot.artikul, slot);
            }
        }
    }
}
