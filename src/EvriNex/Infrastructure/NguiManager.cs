/*
 * Builds the NGUI root from the "UIRoot" resource, keeps it across scene loads, and derives the
 * screen-to-UI factors from the screen size; ReinitParams recomputes them for a new size and
 * Dispose destroys the root.
 */
using UnityEngine;

namespace EvriNex.Infrastructure
{
    /// <summary>
    /// Owns the UI root, kept across scenes, and the screen-to-UI conversion: a screen position
    /// minus ScreenCenter, times AspectRatio, is a position in the root's units.
    /// </summary>
    public class NguiManager : PermanentSingleton
    {
        public UIPopupMessageBox uiPopUp;

        private UIRoot root_;

        public NguiManager()
        {
            GameObject rootObject = Object.Instantiate(Resources.Load<GameObject>("UIRoot"));
            rootObject.name = "UIRoot";
            Object.DontDestroyOnLoad(rootObject);
            root_ = rootObject.GetComponent<UIRoot>();
            UiRoot = rootObject.GetComponent<UIRootHierarchy>();
            // Must follow the assignment of root_, since ReinitParams reads its activeHeight.
            ReinitParams(Screen.width, Screen.height);
        }

        public UIRootHierarchy UiRoot { get; private set; }

        public float AspectRatio { get; private set; }

        public Vector3 ScreenCenter { get; private set; }

        public void ReinitParams(float width, float height)
        {
            ScreenCenter = new Vector3(width * 0.5f, height * 0.5f, 0f);
            // E.g. activeHeight 720 on a 1440-pixel-high screen gives 0.5: a touch 100 pixels from
            // centre is 50 root units away.
            AspectRatio = (float)root_.activeHeight / height;
        }

        public void SetIconSprite(UISprite sprite, string name)
        {
            sprite.spriteName = name;
        }

        public override void Dispose()
        {
            if (UiRoot != null)
            {
                Object.Destroy(UiRoot.gameObject);
            }
        }
    }
}
