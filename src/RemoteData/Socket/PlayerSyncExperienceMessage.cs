namespace RemoteData.Socket
{
    /// <summary>
    /// The player's level or wear level. Read as over HTTP.
    /// </summary>
    public class PlayerSyncExperienceMessage : Lua.PlayerSyncExperienceMessage
    {
    }
}
