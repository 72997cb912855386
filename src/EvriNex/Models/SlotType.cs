namespace EvriNex.Models
{
    /// <summary>
    /// The slot grids, by the character that starts their slot names ("p0", "w3").
    /// </summary>
    public enum SlotType
    {
        PLAYER = 'p',
        WEAPON = 'w',
        BACKPACK = 'r',
        TEMP = 't',
        RESOURCE_COUNTER = 'c'
    }
}
