namespace RemoteData.Socket
{
    /// <summary>
    /// One inventory slot. Read as over HTTP.
    /// </summary>
    public class SlotMessage : Lua.SlotMessage
    {
    }
}
