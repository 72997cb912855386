/*
 * Holds the index LoopScroll reports and the components it toggles for touch.
 */
using UnityEngine;

public class LoopScrollItem : MonoBehaviour {
    public int index;
    public BoxCollider boxCollider;
    public UIDragScrollView dragView;
}
