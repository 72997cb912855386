/*
 * Reads the reply to ready: the spawn position and rotation as nested vectors, health and its
 * maximum, armour, spawn time and any slot updates.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The reply to ready: where the player spawns, with health, armour and slots.
    /// </summary>
    public class ReadyMessage : RemoteMessage
    {
        public VectorMessage position;
        public VectorMessage rotation;
        public int health;
        public int healthMax;
        public int armor;
        public double started;
        public SlotUpdateMessage[] slotUpdate;

        public override void Deserialize(AmfObject source, bool silent)
        {
            position = GetMessage<VectorMessage>(source, "position");
            rotation = GetMessage<VectorMessage>(source, "rotation");
            health = GetInt(source, "health");
            // The key is health_max here, whereas PlayerMessage, PlayerSpawnMessage and
            // PvpBattleMessage read max_health.
            healthMax = GetInt(source, "health_max");
            armor = GetInt(source, "armor", true);
            started = GetDouble(source, "started", true);
            // slot_update holds SlotUpdateMessage elements here, while HitResponseMessage reads
            // the same key as SlotMessage.
            slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("ReadyMessage: health: {0}; healthMax: {1}; armor: {2}; started: {3};", health, healthMax, armor, started);
        }
    }
}
