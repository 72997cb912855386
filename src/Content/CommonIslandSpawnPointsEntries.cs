/*
 * Content row for a spawn point on an island for a given side.
 */
using SolleTo.Content;
using UnityEngine;

namespace Content
{
    public class CommonIslandSpawnPointsEntries : ContentItem
    {
        public int id;
        public int island_id;
        public int side;
        public string pos;
        public string rotation;

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id, 0);
            intKey = id;

            island_id = TryGetInt(ContentKeys.island_id, 0);
            side = TryGetInt(ContentKeys.side, 0);
            // pos and rotation stay as raw strings and are not converted to Unity types here.
            // Absent values read as empty strings.
            pos = TryGetString(ContentKeys.pos, string.Empty);
            rotation = TryGetString(ContentKeys.rotation, string.Empty);

            base.Deserialize();
        }
    }
}
