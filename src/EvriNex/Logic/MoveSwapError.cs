namespace EvriNex.Logic
{
    /// <summary>
    /// What SlotLogic.CanMoveSwapSlot allows between two slots.
    /// </summary>
    public enum MoveSwapError
    {
        Error,
        ErrorSlotType,
        Move,
        Swap
    }
}
