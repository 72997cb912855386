namespace CraftyVoxelEngine
{
    /// <summary>
    /// The voxel engine's counterpart of GameEngineDataBroadcaster, a state service the game
    /// engine's bindings add; no event of it is raised or listened to yet.
    /// </summary>
    public class VoxelEngineDataBroadcaster : Singleton
    {
    }
}
