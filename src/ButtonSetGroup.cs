/// <summary>
/// Groups of buttons that ButtonSet enables and disables together.
/// </summary>
public enum ButtonSetGroup
{
    Undefined,
    Hud,
    HudButtons,
    HudOnly,
    HudScore,
    InWindow,
    PlayerInfo,
    Slots
}
