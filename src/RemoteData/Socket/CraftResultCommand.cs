/*
 * Builds the outgoing craft_result command. The constructor stores the article, recipe, counts and
 * target slot and sets cmd, and Serialize adds them to the base object under the server's key
 * names. Serialize only reads the fields, so calling it more than once gives the same keys.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// Takes the result of a craft recipe (craftCount times) into a slot.
    /// </summary>
    public class CraftResultCommand : RemoteCommand
    {
        private int artikulId;
        private int recipeId;
        private int count;
        private int craftCount;
        private string slotId;

        /// <summary>
        /// Values are stored as given, with no range check; count and craftCount go out as separate
        /// wire keys, cnt and craft_cnt.
        /// </summary>
        public CraftResultCommand(int artikulId, int recipeId, int count, int craftCount, string slotId)
        {
            this.artikulId = artikulId;
            this.recipeId = recipeId;
            this.count = count;
            this.craftCount = craftCount;
            this.slotId = slotId;
            cmd = "craft_result";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            // Starting from base.Serialize keeps whatever it writes, and the assignments below
            // overwrite any key of the same name.
            AmfObject obj = base.Serialize(silent);
            obj.Properties["artikul_id"] = artikulId;
            obj.Properties["recipe_id"] = recipeId;
            obj.Properties["cnt"] = count;
            obj.Properties["craft_cnt"] = craftCount;
            obj.Properties["slot_id"] = slotId;
            if (!silent)
            {
                Log.Online("CraftResultCommand: artikulId: {0}; recipeId: {1}; count: {2}; craftCount: {3}; slotId: {4};", artikulId, recipeId, count, craftCount, slotId);
            }
            return obj;
        }
    }
}
