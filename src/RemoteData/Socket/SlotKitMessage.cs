namespace RemoteData.Socket
{
    /// <summary>
    /// A slot of a slots kit. Read as over HTTP.
    /// </summary>
    public class SlotKitMessage : Lua.SlotKitMessage
    {
    }
}
