/*
 * Integer codes for chunk states, numbered one to four.
 */
namespace CraftyVoxelEngine
{
    public class ChunkState
    {
        public const int RENDERED = 1;
        public const int SHOWED = 2;
        public const int HIDDEN = 3;
        public const int DISPOSE = 4;
    }
}
