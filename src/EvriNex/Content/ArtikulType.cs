namespace EvriNex.Content
{
    /// <summary>
    /// An artikul's type, as type_id in the content: 3 tools, 4 weapons, 5 chests, 6 consumables.
    /// </summary>
    public enum ArtikulType : byte
    {
        WEAPON = 4,
        GRENADE = 6,
        UPGRADE = 7
    }
}
