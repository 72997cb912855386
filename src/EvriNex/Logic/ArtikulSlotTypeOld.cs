
namespace EvriNex.Logic
{
    /// <summary>
    /// Members take implicit values from declaration order, starting at zero.
    /// </summary>
    public enum ArtikulSlotTypeOld
    {
        Weapon,
        Resource,
        Temp
    }
}
