/*
 * Handles NGUI's OnDrop on this surface: an object dropped here that carries an InventoryUISlot
 * has its current item dropped to loot, and anything else is ignored.
 */
using UnityEngine;
using EvriNex.Infrastructure;

/// <summary>
/// drop surface UI
/// </summary>

public class DropSurfaceUI : MonoBehaviour
{
    private void OnDrop(GameObject go)
    {
        EvriNex.InventoryUISlot draggedViewSlot = go.GetComponent<EvriNex.InventoryUISlot>();
        if (draggedViewSlot != null)
        {
            draggedViewSlot.DropCurrentItemToLoot();
        }
    }

}
