/*
 * Carries integer coordinates x, y, z together with a target string, damage, health, and slot and
 * member update arrays. Deserialize reads every field and logs unless silent. The constructors
 * copy the coordinates out of an IIntVector3, so the message holds plain integers.
 */
namespace RemoteData.Socket
{
    using SolleTo.Utils;
    using Interlace.Amf;

    public class SeekResponse : RemoteMessage
    {
        public int x;
        public int y;
        public int z;
        public string target;
        public int damage;
        public int health;
        public SlotMessage[] slotUpdate;
        public MemberMessage[] membersUpdate;

        /// <summary>
        /// vector is dereferenced for its three components, so it must not be null.
        /// </summary>
        public SeekResponse(string target, int damage, int health, SlotMessage[] slotUpdate, MemberMessage[] membersUpdate, IIntVector3 vector)
        {
            this.target = target;
            this.damage = damage;
            this.health = health;
            this.slotUpdate = slotUpdate;
            this.membersUpdate = membersUpdate;
            this.x = vector.X;
            this.y = vector.Y;
            this.z = vector.Z;
        }

        /// <summary>
        /// Only the coordinates are set; target and the two arrays stay null, and damage and health
        /// stay 0.
        /// </summary>
        public SeekResponse(IIntVector3 vector)
        {
            this.x = vector.X;
            this.y = vector.Y;
            this.z = vector.Z;
        }

        public SeekResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            // Every key here, including the coordinates, is read with the flag true.
            this.x = this.GetInt(source, "x", true);
            this.y = this.GetInt(source, "y", true);
            this.z = this.GetInt(source, "z", true);
            this.target = this.GetString(source, "target", true);
            this.damage = this.GetInt(source, "damage", true);
            this.health = this.GetInt(source, "health", true);
            this.slotUpdate = this.GetArray<SlotMessage>(source, "slot_update", true);
            this.membersUpdate = this.GetArray<MemberMessage>(source, "members_update", true);

            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            // The coordinates come first, then the scalar results, then each array under its own
            // heading.
            return string.Format("SeekResponse: x: {0}; y: {1}; z: {2}; target: {3}; damage: {4}; health: {5};\n slotUpdate: {6}\n membersUpdate: {7}", new object[] { this.x, this.y, this.z, this.target, this.damage, this.health, ArrayUtils.ArrayToString(this.slotUpdate, "\n\t"), ArrayUtils.ArrayToString(this.membersUpdate, "\n\t") });
        }
    }
}
