/*
 * Groups a voxel's 3D index, its ushort value and a rotation byte.
 */
using RemoteData.Chat;
using UnityEngine;

namespace CraftyNetworkEngine
{
    public class VoxelValueRotation
    {
        public int index3D;
        public ushort value;
        public byte rotation;
    }

}
