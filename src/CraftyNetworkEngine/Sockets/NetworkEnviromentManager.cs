namespace CraftyNetworkEngine.Sockets
{
    /// <summary>
    /// Registered with the socket services of a match. Voxel and loot replies reach the world
    /// through SocketsEnviromentOnline's events, which VoxelInteraction and NetworkCraftManager
    /// handle, so this manager has nothing of its own to apply.
    /// </summary>
    public class NetworkEnviromentManager : Singleton
    {
    }
}
