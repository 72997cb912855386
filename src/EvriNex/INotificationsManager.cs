namespace EvriNex
{
    /// <summary>
    /// The local notifications service, registered under this key for the engine code.
    /// </summary>
    public interface INotificationsManager
    {
    }
}
