namespace SolleTo.Unity.AnimationControlEvents
{
    public interface IAnimationControlEventsReceiver
    {
        AnimationControlEvent EventType { get; }

        /// <summary>
        /// The object's id; an event sent for an id reaches only receivers with that id.
        /// </summary>
        string Id { get; }

        void ProcessEvent();
    }
}
