namespace SolleTo.Infrastructure
{
    /// <summary>
    /// The engine's per-frame and application messages that UnityEvent hands on.
    /// </summary>
    public enum UnityEventType
    {
        Update,
        LateUpdate,
        FixedUpdate,
        ApplicationFocus,
        ApplicationPause,
        ApplicationQuit
    }
}
