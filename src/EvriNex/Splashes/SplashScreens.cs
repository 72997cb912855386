/*
 * Integer constants naming the splash screens: default 0, tutorial 1.
 */
namespace EvriNex.Splashes
{
    public class SplashScreens
    {
        public const int TUTORIAL = 1;
        public const int DEFAULT = 0;
    }
}
