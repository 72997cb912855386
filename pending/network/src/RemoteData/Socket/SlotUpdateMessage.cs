namespace RemoteData.Socket
{
    /// <summary>
    /// :SlotUpdateMessage:A slot's new contents. Read as over HTTP.
    /// </summary>
    public class SlotUpdateMessage : global
    {
    }
}
