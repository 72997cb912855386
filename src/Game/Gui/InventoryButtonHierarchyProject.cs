/*
 * Scene references for an inventory button, its bind-key label and its title.
 */
using UnityEngine;

namespace Game.Gui
{
    public class InventoryButtonHierarchyProject : MonoBehaviour 
    {
        public UIButton button;
        public UILabel bindKeyLabel;
        public UILabel title;
    }
}
