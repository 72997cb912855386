using UnityEngine;

namespace EvriNex.Player
{
    /// <summary>
    /// A block artikul shown as its voxel: a container of the given scale, turned to show three
    /// faces when madAngle is set. The cube's mesh is the renderer's.
    /// </summary>
    public class VoxelArticulView : ArticulViewBase
    {
        private static readonly Vector3 MadAngle = new Vector3(-30f, 45f, 0f);

        public void Render(Transform parent, int artikulId, bool madAngle, float scale)
        {
            Render(parent, artikulId);
            Container.transform.localScale = Vector3.one * scale;
            if (madAngle)
            {
                Container.transform.localRotation = Quaternion.Euler(MadAngle);
            }
        }
    }
}
