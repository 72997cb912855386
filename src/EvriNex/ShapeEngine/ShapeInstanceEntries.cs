using SolleTo.Content;

namespace EvriNex.ShapeEngine
{
    /// <summary>
    /// One placed object of an island or level: what it is (type_id, model_id), where it leads
    /// (target_id), its flags and its place ("x;y;z" strings). The rest is set while the shapes
    /// are prepared.
    /// </summary>
    public class ShapeInstanceEntries : ContentItem
    {
        private const string IdKey = "id";
        private const string TypeIdKey = "type_id";
        private const string TargetIdKey = "target_id";
        private const string ModelIdKey = "model_id";
        private const string FlagsKey = "flags";
        private const string PositionKey = "position";
        private const string RotationKey = "rotation";

        public int id;
        public int type_id;
        public int target_id;
        public int model_id;
        public int flags;
        public string position;
        public string rotation;

        public bool isPassable;
        public bool bigCollider;
        public int starsCount;
        public int? override_model_id;

        /// <summary>
        /// The model shown: the override when one is set, else model_id.
        /// </summary>
        public int ModelId
        {
            get { return override_model_id ?? model_id; }
        }

        public override void Deserialize()
        {
            id = TryGetInt(IdKey, 0);
            intKey = id;
            type_id = TryGetInt(TypeIdKey, 0);
            target_id = TryGetInt(TargetIdKey, 0);
            model_id = TryGetInt(ModelIdKey, 0);
            flags = TryGetInt(FlagsKey, 0);
            position = TryGetString(PositionKey, string.Empty);
            rotation = TryGetString(RotationKey, string.Empty);
            base.Deserialize();
        }
    }
}
