/*
 * Holds mutable static defaults: PvP HP visible time, wear toggle, nickname length bounds and
 * default health.
 */
namespace EvriNex
{
    public class GameEngineDataStorage
    {
        public static float pvpHpVisibleTime = 10;
        public static bool useWear = true;
        public static int nickLengthMax = 20;
        public static int nickLengthMin = 3;
        public static int defaultHealth = 100;
    }
}
