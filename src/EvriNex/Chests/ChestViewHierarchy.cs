using UnityEngine;

namespace EvriNex.Chests
{
    /// <summary>
    /// A chest preview: its camera, and the widget it is anchored to in the UI with two corner
    /// points (left bottom, right top) that give the camera's screen area.
    /// </summary>
    public class ChestViewHierarchy : MonoBehaviour
    {
        /// <summary>
        /// The chest cameras draw in perspective when set, else orthographic.
        /// </summary>
        public static bool Perspective;

        public Camera chestCamera;
        public UIWidget Ancor;
        public Transform AncorLB;
        public Transform AncorRT;

        /// <summary>
        /// Puts the corner points on the widget's corners, widened by extraScale on each side.
        /// </summary>
        public void UpdateAncors(Vector3 extraScale)
        {
            Vector3 half = new Vector3(Ancor.width * 0.5f, Ancor.height * 0.5f, 0f);
            AncorLB.SetParent(Ancor.transform, false);
            AncorRT.SetParent(Ancor.transform, false);
            AncorLB.localPosition = -half - extraScale;
            AncorRT.localPosition = half + extraScale;
        }
    }
}
