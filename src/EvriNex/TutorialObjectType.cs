namespace EvriNex
{
    /// <summary>
    /// The kind of an object reported to TutorialBroadcaster; nothing reports one yet.
    /// </summary>
    public enum TutorialObjectType
    {
    }
}
