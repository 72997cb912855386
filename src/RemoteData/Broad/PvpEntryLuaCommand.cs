/*
 * Builds the pvp_entry request. island_id and mode_id are each sent only when set, while comeback
 * and force always go out.
 */
using Interlace.Amf;

namespace RemoteData.Broad
{
    /// <summary>
    /// Enters a PvP match, on a chosen island (map) or in a game mode; comeback and force are 0 or
    /// 1.
    /// </summary>
    public class PvpEntryLuaCommand : RemoteLuaCommand
    {
        private int? islandId;
        private int? modeId;
        /// <summary>
        /// Public so callers can set them after construction; they default to 0.
        /// </summary>
        public int comeback;
        public int force;

        public PvpEntryLuaCommand(int islandId)
        {
            this.islandId = islandId;
            cmd = "pvp_entry";
        }

        /// <summary>
        /// With modeId 2 and islandId null, Serialize sends mode_id 2 and no island_id. The first
        /// constructor sends island_id and never mode_id.
        /// </summary>
        public PvpEntryLuaCommand(int modeId, int? islandId)
        {
            this.modeId = modeId;
            this.islandId = islandId;
            cmd = "pvp_entry";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            if (islandId.HasValue)
            {
                obj.Properties["island_id"] = islandId;
            }
            if (modeId.HasValue)
            {
                obj.Properties["mode_id"] = modeId;
            }
            obj.Properties["comeback"] = comeback;
            obj.Properties["force"] = force;
            if (!silent)
            {
                Log.Online("PvpEntryLuaCommand: islandId: {0}; modeId: {1}; comeback: {2}; force: {3};", islandId, modeId, comeback, force);
            }
            return obj;
        }
    }
}
