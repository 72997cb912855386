namespace SolleTo.Unity.AnimationControlEvents
{
    /// <summary>
    /// Names an animated object for AnimationControlEvents.
    /// </summary>
    public interface IAnimationControlEventsMeta
    {
        string AnimationObjectId { get; }
    }
}
