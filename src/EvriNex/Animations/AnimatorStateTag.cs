/*
 * Holds the animator state tag strings and three properties that pick a random numbered death tag
 * on each read.
 */
using UnityEngine;

namespace EvriNex.Animations
{
    public class AnimatorStateTag
    {
        public const string RELOAD    = "reload";
        public const string ATTACK    = "attack";
        public const string IDLE      = "idle";
        public const string COOLDOWN  = "cooldown";
        public const string MENU      = "menu";
        public const string AIMING_SWITCH  = "switch";
        public const string AIMING_IDLE     = "idle_aim";
        public const string AIMING_ATTACK   = "attack_aim";
        public const string AIMING_COOLDOWN = "cooldown_aim";
        public const string RUN       = "run";
        public const string DIG       = "dig";
        public const string FLAUNT    = "flaunt";
        public const string CONTACT_EVENT = "contact";
        public const string SPRINT    = "sprint";

        public static string DEATH
        {
            get
            {
                // Random.Range with int arguments excludes the maximum, so with 2 variants the
                // index is 0 or 1, giving "death0" or "death1". Each read rolls again, so a caller
                // should store the result if it needs the same tag twice.
                int index = Random.Range(0, NormalDeathAnimsAmount);
                return string.Format("death{0}", index);
            }
        }
        
        public static string DEATH_BACK
        {
            get
            {
                int index = Random.Range(0, BackDeathAnimsAmount);
                return string.Format("death_back{0}", index);
            }
        }
        
        public static string DEATH_AIR
        {
            get
            {
                int index = Random.Range(0, AirDeathAnimsAmount);
                return string.Format("death_air{0}", index);
            }
        }
        
        /// <summary>
        /// Each count is the exclusive upper bound of its suffix, so raising a count to 3 would add
        /// "death2" and its matching back or air tag.
        /// </summary>
        private const int NormalDeathAnimsAmount = 2;
        private const int BackDeathAnimsAmount = 2;
        private const int AirDeathAnimsAmount = 2;
    }
}
