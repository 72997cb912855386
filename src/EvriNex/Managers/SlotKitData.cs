/*
 * Holds one slot-kit entry and turns arrays of socket or Lua SlotKitMessage objects into lists of
 * them. Each ParseFromSocket overload clears the caller's list, then appends one new SlotKitData
 * per message in array order, copying all seven fields one to one. Afterwards the list holds only
 * the entries of the latest array.
 */
using System.Collections.Generic;

namespace EvriNex.Managers
{
    public sealed class SlotKitData
    {
        public string key;
        public int kitId;
        public string slotId;
        public int artikulId;
        public int count;
        public int wear;
        public int tmp;

        public static void ParseFromSocket(List<SlotKitData> fillingList, RemoteData.Socket.SlotKitMessage[] slotKits)
        {
            // Clearing comes before the null or empty check, so a null or empty array leaves the
            // list empty rather than keeping entries from an earlier call.
            fillingList.Clear();
            if (slotKits == null || slotKits.Length == 0)
                return;

            for (var i = 0; i < slotKits.Length; i++)
            {
                var smk = slotKits[i];
                var skd = new SlotKitData()
                {
                    key = smk.key,
                    kitId = smk.kitId,
                    slotId = smk.slotId,
                    artikulId = smk.artikulId,
                    count = smk.count,
                    wear = smk.wear,
                    tmp = smk.tmp,
                };
                fillingList.Add(skd);
            }
        }

        /// <summary>
        /// Same mapping as the socket overload, applied to Lua messages. Keep the two field lists
        /// in step when a field is added.
        /// </summary>
        public static void ParseFromSocket(List<SlotKitData> fillingList, RemoteData.Lua.SlotKitMessage[] slotKits)
        {
            fillingList.Clear();
            if (slotKits == null || slotKits.Length == 0)
                return;

            for (var i = 0; i < slotKits.Length; i++)
            {
                var smk = slotKits[i];
                var skd = new SlotKitData()
                {
                    key = smk.key,
                    kitId = smk.kitId,
                    slotId = smk.slotId,
                    artikulId = smk.artikulId,
                    count = smk.count,
                    wear = smk.wear,
                    tmp = smk.tmp,
                };
                fillingList.Add(skd);
            }
        }
    }
}
