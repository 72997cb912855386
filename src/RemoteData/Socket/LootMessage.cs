/*
 * Reads one piece of loot lying in the world and can turn its whole-number position into a Unity
 * Vector3.
 */
using Interlace.Amf;
using UnityEngine;

namespace RemoteData.Socket
{
    /// <summary>
    /// Loot lying in the world at a voxel position; tmp 1 marks it temporary.
    /// </summary>
    public class LootMessage : RemoteMessage
    {
        public int lootId;
        public int artikulId;
        public int count;
        public int tmp;
        public int x;
        public int y;
        public int z;

        /// <summary>
        /// Unlike the other messages here, Deserialize never calls Log.Online, whatever silent is.
        /// </summary>
        public override void Deserialize(AmfObject source, bool silent)
        {
            lootId = GetInt(source, "loot_id");
            artikulId = GetInt(source, "artikul_id");
            count = GetInt(source, "cnt");
            tmp = GetInt(source, "tmp", true);
            x = GetInt(source, "x");
            y = GetInt(source, "y");
            z = GetInt(source, "z");
        }

        public Vector3 ToVector3()
        {
            // Each int widens to float; values above 2^24 lose precision, so 16777217 becomes
            // 16777216.
            return new Vector3(x, y, z);
        }

        public override string ToString()
        {
            return string.Format("LootMessage: lootId: {0}; artikulId: {1}; count: {2}; tmp: {3}; x: {4}; y: {5}; z: {6};", lootId, artikulId, count, tmp, x, y, z);
        }
    }
}
