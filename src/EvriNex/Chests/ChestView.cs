/*
 * Gives each chest its own render camera whose viewport follows an NGUI widget. The constructor
 * instantiates the prefab under a shared root and sets up the camera. SetParent attaches the
 * prefab's anchor widget to a UI parent. Each Update call projects the anchor corners through the
 * current UI camera into the chest camera's pixel rectangle.
 */
using EvriNex.Infrastructure;
using UnityEngine;

namespace EvriNex.Chests {

    public class ChestView : System.IDisposable {
        private PrefabsManagerNGUI prefabsManager_;
        /// <summary>
        /// Counts constructed views. Each construction increments it and uses it to place that
        /// view's hierarchy at a different height.
        /// </summary>
        public static int UniqueLayer = 0;
        public static GameObject ChestsWrap;
        public ChestViewHierarchy hierarchy { get; private set; }
        public int Layer { get; private set; }
        public float Overlap = 0;
        public Vector3 extraScale = new Vector3(150, 150, 0);
        public ChestView() {
            // The wrapper root is created once and shared by every view, and is reused while it
            // still exists.
            if (ChestsWrap == null){
                ChestsWrap = new GameObject("ChestsWrap");
            }
            SingletonManager.Get(out prefabsManager_);
            hierarchy = prefabsManager_.InstantiateNGUIIn<ChestViewHierarchy>("ChestView", ChestsWrap);
            ChestView.UniqueLayer++;
            // Worked: the first view raises UniqueLayer to 1 and sits at y = 150, and the second
            // sits at y = 200, so views are spread apart in world space.
            hierarchy.transform.position = new Vector3(0, 100 + 50 * ChestView.UniqueLayer, 0.0f);
            Layer = 16;
            // The camera renders only layer 16, so chest content must be on that layer to appear.
            hierarchy.chestCamera.cullingMask = 1 << Layer;
            hierarchy.chestCamera.depth = 6;
            hierarchy.chestCamera.backgroundColor = Random.ColorHSV(0f, 1f, 0.3f, 0.9f, 0.7f, 1f);
            hierarchy.chestCamera.orthographic = !ChestViewHierarchy.Perspective;
        }
        ~ChestView() {
            Dispose();
        }
        public void Dispose() {
        }
        public void SetParent(Transform parent, bool zeroPosition = false, bool ancor = true) {
            hierarchy.Ancor.transform.SetParent(parent);
            // The anchor objects take the parent's layer, so they sit on the same layer as the UI
            // they are placed in.
            hierarchy.Ancor.gameObject.layer = parent.gameObject.layer;
            hierarchy.AncorLB.gameObject.layer = parent.gameObject.layer;
            hierarchy.AncorRT.gameObject.layer = parent.gameObject.layer;
            if (zeroPosition) hierarchy.Ancor.transform.localPosition = Vector3.zero;
            hierarchy.Ancor.transform.localScale = Vector3.one;
            if (ancor) {
                UIWidget w = hierarchy.Ancor.GetComponent<UIWidget>();
                w.SetAnchor(parent);
            }
        }
        public void Update() {
            Update(extraScale);
        }
        public void Update(Vector3 extraScale) {
            // With no current UI camera, the corners cannot be converted to screen space, so the
            // viewport keeps its previous rectangle.
            if (UICamera.currentCamera == null) {
                return;
            }
            NGUITools.UpdateWidgetCollider(hierarchy.Ancor.gameObject);
            hierarchy.UpdateAncors(extraScale);
            Vector3 screenLB = UICamera.currentCamera.WorldToScreenPoint(hierarchy.AncorLB.position);
            Vector3 screenRT = UICamera.currentCamera.WorldToScreenPoint(hierarchy.AncorRT.position);
            SetRect(screenLB.x, screenLB.y, screenRT.x, screenRT.y);
        }
        public void SetRect(float xMin, float yMin, float xMax, float yMax) {
            // Worked: corners at (100,50) and (300,250) give a rect at (100,50) sized 200 by 200.
            // Corners passed in reverse order give a negative width and height.
            Rect rect = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
            hierarchy.chestCamera.pixelRect = rect;
        }
    }

    public class SelectedChestRewardItemHierarchy : MonoBehaviour {
        public UIWidget     widget;
        public UISprite     icon;
        public UILabel      count;
    }
}
