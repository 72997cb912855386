/*
 * Exposes serialized references to a chest informer that follows a target, with status and
 * time-left labels, a table and a button.
 */
using UnityEngine;

public class ChestInformerHierarchy : MonoBehaviour
{
    public UIWidget widget;
    public UIFollowTarget followTarget;
    public UILabel statusLabel;
    public UILabel timeLeftLabel;
    public UITable table;
    public UIButton button;
}
