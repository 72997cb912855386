/*
 * Holds the container widget and the item template that DamageIndicatorHUDProject clones
 * indicators from.
 */
using UnityEngine;

namespace Game.Gui
{
    public class DamageIndicatorHudHierarchy : MonoBehaviour
    {
        public UIWidget container;
        public DamageIndicatorHudItem template;
    }
}
