namespace RemoteData.Lua
{
    /// <summary>
    /// The player's level or wear level in a sync, read as a LevelUpdateMessage.
    /// </summary>
    public class PlayerSyncExperienceMessage : LevelUpdateMessage
    {
    }
}
