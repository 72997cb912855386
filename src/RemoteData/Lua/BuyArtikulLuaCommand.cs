/*
 * Builds the buy_artikul request from an article id, a count and a swap flag, all fixed at
 * construction and logged unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Buys count of an article; swap 1 lets the bought item replace what its slot holds.
    /// </summary>
    public class BuyArtikulLuaCommand : RemoteLuaCommand
    {
        private int artikulId;
        /// <summary>
        /// Goes out under the key cnt; no bounds are checked before sending.
        /// </summary>
        private int count;
        /// <summary>
        /// Sent as an int on the wire rather than a bool.
        /// </summary>
        private int swap;

        public BuyArtikulLuaCommand(int artikulId, int count, int swap)
        {
            this.artikulId = artikulId;
            this.count = count;
            this.swap = swap;
            cmd = "buy_artikul";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["artikul_id"] = artikulId;
            obj.Properties["cnt"] = count;
            obj.Properties["swap"] = swap;
            if (!silent)
            {
                Log.Online("BuyArtikulLuaCommand: artikulId: {0}; count: {1}; swap: {2};", artikulId, count, swap);
            }
            return obj;
        }
    }
}
