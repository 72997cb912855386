/*
 * Builds the loot_move action, sending an article id, a loot id and an x, y, z position, with no
 * slot or count.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class LootMoveAction : RemoteAction
    {
        private int artikulId;
        private int lootId;
        private double x;
        private double y;
        private double z;

        /// <summary>
        /// All values are fixed at construction; the class exposes no setters.
        /// </summary>
        public LootMoveAction(int artikulId, int lootId, double x, double y, double z)
        {
            this.artikulId = artikulId;
            this.lootId = lootId;
            this.x = x;
            this.y = y;
            this.z = z;
            action = "loot_move";
        }

        /// <summary>
        /// Never logs, even when silent is false; ToString gives the text form with the same five
        /// fields.
        /// </summary>
        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["artikul_id"] = artikulId;
            obj.Properties["loot_id"] = lootId;
            obj.Properties["x"] = x;
            obj.Properties["y"] = y;
            obj.Properties["z"] = z;
            return obj;
        }

        public override string ToString()
        {
            return string.Format("LootMoveAction: artikulId: {0}; lootId: {1}; x: {2}; y: {3}; z: {4};", artikulId, lootId, x, y, z);
        }
    }
}
