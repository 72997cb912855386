/*
 * Carries a voxel id and a count read from an AMF object by Deserialize, logged unless silent is
 * set.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class HideVoxelMessage : RemoteMessage
	{
		public int voxelId;
		public int count;
		
		public HideVoxelMessage(
			int voxelId, 
			int count)
		{
			this.voxelId = voxelId;
			this.count = count;
		}

		public HideVoxelMessage() {}

		public override void Deserialize(AmfObject source, bool silent)
		{
			voxelId = GetInt(source, "voxel_id", false);
			// The wire key is cnt, not count.
			count = GetInt(source, "cnt", false);

			if (!silent)
				Log.Online(ToString());
		}

		public override string ToString()
		{
			return string.Format("HideVoxelMessage: voxelId: {0}; count: {1};", voxelId, count);
		}
	}
}
