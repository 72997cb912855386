/*
 * Named integer indices for the three spatial axes: X, Y and Z.
 */
namespace Game.GameStates
{
    public class Axis
    {
        public const int X = 0;
        public const int Y = 1;
        public const int Z = 2;
    }
}
