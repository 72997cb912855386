using SolleTo.Infrastructure;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// The admin's switch for the renderer's debug overlay of the voxel world.
    /// </summary>
    public class VoxelDebug : Singleton
    {
        public bool active;
    }

    /// <summary>
    /// Kept over test content so the debug overlay survives state changes; it holds nothing else.
    /// </summary>
    public class VoxelDebugDemon : PermanentSingleton
    {
    }
}
