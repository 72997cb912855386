namespace Game
{
    /// <summary>
    /// The service for notifications pushed from a server. No push service is connected to this
    /// build, so it registers for none; local notifications go through NotificationsManager.
    /// </summary>
    public class RemoteNotificationsManager : PermanentSingleton
    {
        public override void Init()
        {
            Log.Info("RemoteNotificationsManager: no push service to register with");
        }
    }
}
