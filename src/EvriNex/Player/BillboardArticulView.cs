namespace EvriNex.Player
{
    /// <summary>
    /// An artikul drawn as a flat picture facing the camera.
    /// </summary>
    public class BillboardArticulView : ArticulViewBase
    {
    }
}
