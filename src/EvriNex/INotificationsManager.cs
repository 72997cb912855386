namespace EvriNex
{
    /// <summary>
    /// The local notifications service, registered under this key for the engine code.
    /// </summary>
    public interface INotificationsManager
    {
        void SetChestOpenNotification(int secondsLeft);

        void CancelChestOpenNotification();

        void SetChestGotIdleNotification();
    }
}
