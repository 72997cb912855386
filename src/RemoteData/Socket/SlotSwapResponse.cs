/*
 * Carries the slots kit array read from slots_kit, logged unless silent. Before Deserialize runs,
 * slotsKit is null.
 */
namespace RemoteData.Socket
{
    using SolleTo.Utils;
    using Interlace.Amf;

    public class SlotSwapResponse : RemoteMessage
    {
        public SlotKitMessage[] slotsKit;

        public SlotSwapResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.slotsKit = this.GetArray<SlotKitMessage>(source, "slots_kit", true);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            // Items are separated by newline-and-tab after the heading.
            return string.Format("SlotSwapResponse:\n slotsKit: {0}", ArrayUtils.ArrayToString(this.slotsKit, "\n\t"));
        }
    }
}
