/*
 * Carries member and slot updates as two arrays. Deserialize reads both from the AMF object and
 * logs the result unless silent.
 */
namespace RemoteData.Socket
{
    using SolleTo.Utils;
    using Interlace.Amf;
    using RemoteData;

    public class DeathResponse : RemoteMessage
    {
        public MemberMessage[] membersUpdate;
        public SlotUpdateMessage[] slotUpdate;

        /// <summary>
        /// membersUpdate stays null when built this way.
        /// </summary>
        public DeathResponse(SlotUpdateMessage[] slotUpdate)
        {
            this.slotUpdate = slotUpdate;
        }

        public DeathResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.membersUpdate = this.GetArray<MemberMessage>(source, "members_update", true);
            // Unlike members_update, slot_update is read with the flag false.
            this.slotUpdate = this.GetArray<SlotUpdateMessage>(source, "slot_update", false);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            // Each array is rendered with a newline-and-tab separator under its own heading.
            return string.Format("DeathResponse:\n membersUpdate: {0}\n slotUpdate: {1}", ArrayUtils.ArrayToString(this.membersUpdate, "\n\t"), ArrayUtils.ArrayToString(this.slotUpdate, "\n\t"));
        }
    }
}
