/*
 * Data record for one placed voxel: its id, position and rotation value.
 */
using UnityEngine;

namespace CraftyVoxelEngine
{
	public class VoxelInstanceModel
	{
		public int voxelId;
		public Vector3 position;
		public int rotation;
	}
}
