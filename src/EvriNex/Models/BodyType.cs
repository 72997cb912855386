/*
 * Tells whether a body belongs to a human player or a mob.
 */
namespace EvriNex.Models
{
    public enum BodyType
    {
        Human,
        Mob
    }
}
