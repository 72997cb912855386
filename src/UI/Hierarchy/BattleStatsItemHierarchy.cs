/*
 * One stats cell that acts either as a title or as a value. Set(true) destroys the icon and label
 * and keeps the title. Set(false) destroys the title. The null checks let a prefab lack any of the
 * three parts.
 */
using System;
using UnityEngine;

namespace UI.Hierarchy
{
    public class BattleStatsItemHierarchy : MonoBehaviour
    {
        public UISprite icon;
        public UILabel label;
        public UILabel title;

        /// <summary>
        /// Unity's Destroy takes effect at the end of the frame, so the destroyed parts still exist
        /// until then.
        /// </summary>
        internal void Set(Boolean enableTitle)
        {
            if (enableTitle)
            {
                if (icon != null)
                {
                    Destroy(icon.gameObject);
                }
                if (label != null)
                {
                    Destroy(label.gameObject);
                }
            }
            else
            {
                if (title != null)
                {
                    Destroy(title.gameObject);
                }
            }
        }
    }
}
