/*
 * Holds one bonus-item record read from an AMF object: Deserialize copies the wire keys type_id,
 * field, value and value2 into the public fields and, unless silent is true, logs the result of
 * ToString.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class BonusItemMessage : RemoteMessage
    {
        public string typeId;
        public string field;
        public int value;
        public int value2;

        public BonusItemMessage(string typeId, string field, int value, int value2)
        {
            this.typeId = typeId;
            this.field = field;
            this.value = value;
            this.value2 = value2;
        }

        public BonusItemMessage()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            typeId = GetString(source, "type_id");
            field = GetString(source, "field");
            value = GetInt(source, "value");
            value2 = GetInt(source, "value2");

            // Logging happens only after all four fields are filled, so the logged text shows the
            // decoded values.
            if (!silent)
                Log.Online(ToString());
        }

        public override string ToString()
        {
            return string.Format("BonusItemMessage: typeId: {0}; field: {1}; value: {2}; value2: {3};",
                typeId, field, value, value2);
        }
    }
}
