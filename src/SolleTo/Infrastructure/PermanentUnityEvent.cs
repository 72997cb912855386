namespace SolleTo.Infrastructure
{
    /// <summary>
    /// The UnityEvent kept across game states (registered with isLifecycleBound), for handlers that
    /// outlive a state.
    /// </summary>
    public class PermanentUnityEvent : UnityEvent
    {
    }
}
