/// <summary>
/// An artikul's slot type, as artikul_slot_type in the content. The value less one names the
/// quick-panel slot the item goes to ("p0" for AUTOMATIC).
/// </summary>
public enum ArtikulSlotType
{
    NONE = 0,
    AUTOMATIC = 1,
    SNIPER = 2,
    MELEE = 3,
    GRENADE = 4,
    AID_KIT = 5,
    PISTOL = 6,
    SHOTGUN = 7,
    ROCKET_LAUNCHER = 8,
    BLOCK_1 = 9,
    BLOCK_2 = 10,
    BLOCK_3 = 11,
    MACHINE_GUN = 12,
    ADDITIONAL = 13,
    EXPLODER = 14,
    ARMOR = 15,
    AMULET = 16,
    RING = 17,
    SKIN = 18
}
