namespace RemoteData.Socket
{
    /// <summary>
    /// A money balance after a change (money_type 1 crystals, 2 game money). Read as over HTTP.
    /// </summary>
    public class MoneyUpdateMessage : Lua.MoneyUpdateMessage
    {
    }
}
