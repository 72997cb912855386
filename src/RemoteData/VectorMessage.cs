/*
 * Carries a 3D vector as three doubles, filled either from a Vector3 or by Deserialize from the
 * keys x, y and z. It converts back to a Vector3 on request. It can also serialize itself into a
 * pooled AMF object typed "vector", the same text as the type constant. Deserialize never logs, so
 * silent has no effect here.
 */
namespace RemoteData
{
    using Interlace.Amf;
    using UnityEngine;

    public class VectorMessage : RemoteMessage
    {
        public double x;
        public double y;
        public double z;
        public const string type = "vector";

        public VectorMessage(Vector3 vector)
        {
            this.x = vector.x;
            this.y = vector.y;
            this.z = vector.z;
        }

        public VectorMessage()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.x = this.GetDouble(source, "x", false);
            this.y = this.GetDouble(source, "y", false);
            this.z = this.GetDouble(source, "z", false);
        }

        public Vector3 ToVector3()
        {
            // Narrowing to float can round: a received 0.1 becomes the nearest float, about
            // 0.100000001.
            return new Vector3((float) this.x, (float) this.y, (float) this.z);
        }

        public override string ToString()
        {
            return string.Format("VectorMessage: x: {0}; y: {1}; z: {2};", this.x, this.y, this.z);
        }

        public AmfObject Serialize()
        {
            AmfObject typedAmfObject = AmfPool.GetTypedAmfObject("vector");
            typedAmfObject.Properties["x"] = this.x;
            typedAmfObject.Properties["y"] = this.y;
            typedAmfObject.Properties["z"] = this.z;
            return typedAmfObject;
        }
    }
}
