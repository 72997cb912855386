namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Switches for debugging: an action whose switch is off is skipped.
    /// </summary>
    public static class ActionDebugLocker
    {
        public static bool projectile = true;
    }
}
