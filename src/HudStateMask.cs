/// <summary>
/// Tests a HUD state (HudStateSwitcher.SelectedType) against a mask of HUD state bits.
/// </summary>
public static class HudStateMask
{
    public static bool Contains(this long state, long mask)
    {
        return (state & mask) != 0;
    }
}
