/*
 * Builds the loot_take action, sending the article, loot id, target slot and count (as cnt).
 * Serialize does not log; ToString provides the text form.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Takes count of loot lootId into a slot.
    /// </summary>
    public class LootTakeAction : RemoteAction
    {
        private int artikulId;
        private int lootId;
        /// <summary>
        /// A string slot id, the same form that LootDropAction and VoxelCreateAction use.
        /// </summary>
        private string slotId;
        /// <summary>
        /// Sent under the key cnt; nothing checks that it is positive.
        /// </summary>
        private int count;

        public LootTakeAction(int artikulId, int lootId, string slotId, int count)
        {
            this.artikulId = artikulId;
            this.lootId = lootId;
            this.slotId = slotId;
            this.count = count;
            action = "loot_take";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["artikul_id"] = artikulId;
            obj.Properties["loot_id"] = lootId;
            obj.Properties["slot_id"] = slotId;
            obj.Properties["cnt"] = count;
            return obj;
        }

        public override string ToString()
        {
            return string.Format("LootTakeAction: artikulId: {0}; lootId: {1}; slotId: {2}; count: {3};", artikulId, lootId, slotId, count);
        }
    }
}
