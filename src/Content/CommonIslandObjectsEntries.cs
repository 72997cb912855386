/*
 * Island object content row: a shape instance entry extended with the id of its island, which
 * defaults to 0.
 */
using SolleTo.Content;
using EvriNex.ShapeEngine;

namespace Content
{
    public class CommonIslandObjectsEntries : ShapeInstanceEntries
    {
        public int island_id;

        public override void Deserialize()
        {
            intKey = id;

            island_id = TryGetInt(ContentKeys.island_id, 0);

            base.Deserialize();
        }
    }
}
