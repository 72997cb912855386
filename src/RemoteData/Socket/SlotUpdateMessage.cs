namespace RemoteData.Socket
{
    /// <summary>
    /// A slot's new contents in a socket reply. Read as over HTTP.
    /// </summary>
    public class SlotUpdateMessage : global::SlotUpdateMessage
    {
    }
}
