namespace SolleTo.Infrastructure
{
    /// <summary>
    /// The state's UnityEvent in a player build.
    /// </summary>
    public class UnityEventRuntimeConductor : UnityEvent
    {
    }
}
