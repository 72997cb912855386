namespace EvriNex.Player
{
    /// <summary>
    /// Skill ids as the server sends them in skills and skill effects.
    /// </summary>
    public enum SkillId
    {
        SKILL_CRITICAL_DAMAGE = 1,
        SKILL_VAMPIRE = 2,
        SKILL_FIRST_FORCED_SHOT = 3
    }
}
