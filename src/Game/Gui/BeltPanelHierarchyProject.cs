/*
 * Scene references for a belt panel's widgets, item table, description label and that label's
 * alpha tween.
 */
using UnityEngine;

namespace Game.Gui
{
    public class BeltPanelHierarchyProject : MonoBehaviour
    {
        public UIWidget widget;
        public UIWidget BeltWidget;
        public UITable Table;
        public UILabel DescriptionLabel;
        public TweenAlpha DescriptionTween;
    }
}
