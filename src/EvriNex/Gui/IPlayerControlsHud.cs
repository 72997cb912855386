namespace EvriNex.Gui
{
    /// <summary>
    /// The HUD of the player's controls in a match, as GuiModuleHolder holds it.
    /// </summary>
    public interface IPlayerControlsHud
    {
    }
}
