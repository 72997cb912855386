/*
 * Numbers the kinds of skill an artikul can carry, stored as ushort; no member has the value 0, so
 * a default value of this type matches none of them.
 */
namespace EvriNex.Content
{
    /// <summary>
    /// Skill categories, the keys of an artikul's skills.
    /// </summary>
    public enum SkillCategories : ushort
    {
        ARMOR = 1,
        ARMOR_BULLET = 2,
        ARMOR_AOE = 3,
        ARMOR_MOVE = 4,
        ARMOR_HEADSHOT = 5,
        ADD_HEALTH = 6,
        DAMAGE_TAKEN = 7,
        CRITICAL_DAMAGE = 8,
        VAMPIRE = 9,
        DOT_DAMAGE = 10,
        FIRE_RANGE = 11,
        FIRE_RATE = 12,
        GRENADES = 13,
        GRENADES_DAMAGE = 14,
        SNIPER = 15,
        SNIPER_DAMAGE = 16,
        WEAPON_MELEE = 17
    }
}
