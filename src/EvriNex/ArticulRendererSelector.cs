using EvriNex.Content;
using EvriNex.Player;

namespace EvriNex
{
    /// <summary>
    /// Picks how an artikul is shown: as voxels when it is a block, else as a picture.
    /// </summary>
    public class ArticulRendererSelector
    {
        public ArticulViewBase GetRenderer(int artikulId)
        {
            ArtikulsEntries artikul;
            if (GameEngineContentMap.Artikuls.TryGetValue(artikulId, out artikul) && artikul.voxel_id != 0)
                return new VoxelArticulView();
            return new BillboardArticulView();
        }
    }
}
