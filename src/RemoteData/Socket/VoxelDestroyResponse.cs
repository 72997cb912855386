using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The reply to a voxel destroy: the loot it dropped, one or a list.
    /// </summary>
    public class VoxelDestroyResponse : RemoteMessage
    {
        public LootMessage loot;
        public LootMessage[] lootList;

        public override void Deserialize(AmfObject source, bool silent)
        {
            loot = GetMessage<LootMessage>(source, "loot", true);
            lootList = GetArray<LootMessage>(source, "loot_list", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("VoxelDestroyResponse: ;");
        }
    }
}
