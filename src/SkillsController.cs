/*
 * Keeps the player's skill cache in the MyPlayerManager model in step with server responses and
 * answers skill queries from that cache. Init subscribes to five response events: buy, upgrade,
 * slot select, slot move and player sync. Each handler reads the message as either its Lua or its
 * Socket type and passes the skill array to UpdateSkillsCache. The getters read the cached
 * dictionary and return neutral defaults for missing skills. Dispose removes the same five
 * handlers.
 */
using System.Linq;
using EvriNex.Player;
using CraftyNetworkEngine;
using RemoteData;
using RemoteData.Lua;
using RemoteData.Socket;

public class SkillsController : Singleton
{
    // managers
    private IShopOnline _shopOnline;
    private ICraftOnline _craftOnline;
    private MyPlayerManager _myPlayerManager;
    private IConnectionOnline _connectionOnline;


    public override void Init()
    {
        base.Init();

        SingletonManager.Get(out _shopOnline);        
        SingletonManager.Get(out _craftOnline);        
        SingletonManager.Get(out _myPlayerManager);
        SingletonManager.Get(out _connectionOnline);

        _shopOnline.BuyArticulReceived += BuyArticulReceived;
        _shopOnline.UpgradeArticulReceived += UpgradeArticulReceived;
        _craftOnline.SelectSlotResponceReceived += SelectSlotResponceReceived;
        _craftOnline.MoveSlotResponceReceived += MoveSlotResponceReceived;
        _connectionOnline.SyncPlayerResponseRecieved += SyncPlayerResponseRecieved;
    }

    /// <summary>
    /// A null array clears the cache without calling SkillsUpdate. A non-null array replaces the
    /// whole dictionary, so skills absent from the update disappear. ToDictionary throws
    /// ArgumentException if two entries share a skillId.
    /// </summary>
    private void UpdateSkillsCache(SkillMessage[] skillsCacheUpdate)
    {
        if (skillsCacheUpdate == null)
        {
            _myPlayerManager.model.Skills.Clear();
            return;
        }

        var dict = skillsCacheUpdate.ToDictionary(k => k.skillId, k => k);
        
        _myPlayerManager.model.Skills = dict;
        _myPlayerManager.model.SkillsUpdate();
    }

    private void SyncPlayerResponseRecieved(RemoteMessageEventArgs obj)
    {
        var luaRequest = obj.remoteMessage as RemoteData.Lua.SyncMessage;
        var socketRequest = obj.remoteMessage as RemoteData.Socket.PlayerSyncMessage;

        // The Lua type is checked first. Anything that is not a Lua SyncMessage is read as a
        // Socket PlayerSyncMessage, and the two types store skills at different paths.
        var skillCache = luaRequest == null ? socketRequest.skills : luaRequest.player.skills;
        UpdateSkillsCache(skillCache);
    }

    private void MoveSlotResponceReceived(RemoteMessageEventArgs obj)
    {
        var luaRequest = obj.remoteMessage as RemoteData.Lua.SlotMoveResponse;
        var socketRequest = obj.remoteMessage as RemoteData.Socket.SlotMoveResponse;

        // Same pattern as the sync handler; both message types expose skillsCacheUpdate directly.
        var skillCache = luaRequest == null ? socketRequest.skillsCacheUpdate : luaRequest.skillsCacheUpdate;
        UpdateSkillsCache(skillCache);
    }

    private void SelectSlotResponceReceived(RemoteMessageEventArgs obj)
    {
        var luaRequest = obj.remoteMessage as RemoteData.Lua.SlotSelectResponse;
        var socketRequest = obj.remoteMessage as RemoteData.Socket.SlotSelectResponse;

        var skillCache = luaRequest == null ? socketRequest.skillsCacheUpdate : luaRequest.skillsCacheUpdate;
        UpdateSkillsCache(skillCache);
    }

    private void UpgradeArticulReceived(RemoteMessageEventArgs obj)
    {
        var luaRequest = obj.remoteMessage as RemoteData.Lua.UpgradeArtikulResponse;
        var socketRequest = obj.remoteMessage as RemoteData.Socket.UpgradeArtikulResponse;

        var skillCache = luaRequest == null ? socketRequest.skillsCacheUpdate : luaRequest.skillsCacheUpdate;
        UpdateSkillsCache(skillCache);
    }

    private void BuyArticulReceived(RemoteMessageEventArgs obj)
    {
        var luaRequest = obj.remoteMessage as RemoteData.Lua.BuyArtikulResponse;
        var socketRequest = obj.remoteMessage as RemoteData.Socket.BuyArtikulResponse;

        var skillCache = luaRequest == null ? socketRequest.skillsCacheUpdate : luaRequest.skillsCacheUpdate;
        UpdateSkillsCache(skillCache);
    }

    public SkillMessage GetSkill(SkillId skillId)
    {
        var key = (int)skillId;

        // Skills are keyed by the enum's int value, and a missing key yields null.
        if (!_myPlayerManager.model.Skills.ContainsKey(key))
            return null;

        return _myPlayerManager.model.Skills[key];
    }

    public float GetSkillValueSum(SkillId skillId)
    {
        var skillInfo = GetSkill(skillId);
        
        if(skillInfo != null)
            return (float)skillInfo.numberValSum;
        
        // Zero is the neutral value for an additive bonus.
        return (float) 0;
    }

    public float GetSkillValueMul(SkillId skillId)
    {
        var skillInfo = GetSkill(skillId);

        // numberValMul is treated as a percentage: 25 gives 1 + 25/100 = 1.25. A missing skill
        // returns 1, which leaves a product unchanged.
        if(skillInfo != null)
            return 1f + (float)(skillInfo.numberValMul / 100d);

        return 1;
    }

    public string GetSkillValueStr(SkillId skillId)
    {
        var skillInfo = GetSkill(skillId);

        if (skillInfo != null)
            return skillInfo.stringVal;

        // A missing skill yields an empty string rather than null.
        return string.Empty;
    }

    /// <summary>
    /// Mirrors the subscriptions from Init, so Init must have run for the service references to be
    /// set.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        _shopOnline.BuyArticulReceived -= BuyArticulReceived;
        _shopOnline.UpgradeArticulReceived -= UpgradeArticulReceived;
        _craftOnline.SelectSlotResponceReceived -= SelectSlotResponceReceived;
        _craftOnline.MoveSlotResponceReceived -= MoveSlotResponceReceived;
        _connectionOnline.SyncPlayerResponseRecieved -= SyncPlayerResponseRecieved;
    }
}
