/*
 * Holds the scene references that LoadingNewsWindow fills, toggles and destroys.
 */
using UnityEngine;

namespace Game.Gui.Misc
{
    public class LoadingNewsWindowHierarchy : MonoBehaviour
    {
        public GameObject RootGameObject;
        public UILabel HeaderLabel;
        public UILabel TitleLabel;
        public UIWidget PictureContainer;
        public UITexture PictureTexture;
        public UILabel TextLabel;
    }
}
