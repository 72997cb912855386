namespace EvriNex.Gui
{
    /// <summary>
    /// Why a shop item can or cannot be bought now.
    /// </summary>
    public enum BuyRestrictionType
    {
        Available,
        RestrictByLevel,
        RestrictBySlots
    }
}
