namespace RemoteData
{
    /// <summary>
    /// A hide-and-seek voxel count after a change, read as a HideVoxelMessage.
    /// </summary>
    public class HideVoxelsMessage : Lua.HideVoxelMessage
    {
    }
}
