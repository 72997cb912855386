using SolleTo.Infrastructure;
using UnityEngine;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// Rays through the voxel grid from the main camera, up to distance (the reach). hitDistance
    /// is the length of the last ray that hit.
    /// </summary>
    public class RaycastManager : Singleton
    {
        public float distance = 5f;
        public float hitDistance { get; private set; }

        private VoxelEngine voxelEngine_;

        public override void Init()
        {
            SingletonManager.Get(out voxelEngine_);
        }

        public VoxelRaycastHit VoxelRayCastWrap()
        {
            var camera = Camera.main;
            if (camera == null) return new VoxelRaycastHit();
            var t = camera.transform;
            return VoxelRayCastWrap(t.position, t.forward, distance);
        }

        /// <summary>
        /// The same ray from half a cell lower, for blocks under the crosshair's edge.
        /// </summary>
        public VoxelRaycastHit VoxelRayCastLowWrap()
        {
            var camera = Camera.main;
            if (camera == null) return new VoxelRaycastHit();
            var t = camera.transform;
            return VoxelRayCastWrap(t.position - Vector3.up * 0.5f, t.forward, distance);
        }

        /// <summary>
        /// The same ray from one cell behind the camera, for a block the camera stands in.
        /// </summary>
        public VoxelRaycastHit VoxelRayCastBackWrap()
        {
            var camera = Camera.main;
            if (camera == null) return new VoxelRaycastHit();
            var t = camera.transform;
            return VoxelRayCastWrap(t.position - t.forward, t.forward, distance + 1f);
        }

        public VoxelRaycastHit VoxelRayCastWrap(Vector3 origin, Vector3 direction, float rayDistance)
        {
            var hit = voxelEngine_.Manager.RayCast(origin, direction, rayDistance, true);
            if (hit.success) hitDistance = hit.distance;
            return hit;
        }
    }
}
