/*
 * Holds the button, quantity label, price label and icon of one shop entry's view.
 */
using UnityEngine;

namespace EvriNex.Banking
{
    public class StoreItemHierarchyProject : MonoBehaviour
    {
        public UIButton      button;
        public UILabel       quantity;
        public UILabel       price;
        public UISprite      icon;
    }
}
