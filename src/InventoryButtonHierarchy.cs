/*
 * Exposes serialized references to an inventory button, its bind key label and title.
 */
using UnityEngine;

public class InventoryButtonHierarchy : MonoBehaviour
{
    public UIButton button;

    public UILabel bindKeyLabel;
    public UILabel title;
}
