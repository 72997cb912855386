
/*
 * Enumerates three storage kinds: Weapon, Resource and Temp, in that order.
 */
namespace EvriNex.Logic
{
    public enum ArtikulStorageType
    {
        Weapon,
        Resource,
        Temp
    }
}
