/*
 * Holds UI references for a kill cam panel: widget, description label, recommended item entries
 * and a sprite.
 */
using UnityEngine;

namespace Modules.KillCam
{
    public class RecommendedItemsHierarchy : MonoBehaviour
    {
        public UIWidget widget;
        public UILabel descriptionLabel;
        public RecommendedItemHierarchy[] items;
        public UI2DSprite ghostSprite;
    }
}
