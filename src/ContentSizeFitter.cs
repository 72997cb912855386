/*
 * Each frame, also in the editor, sizes the required UIWidget to the target's widget bounds plus
 * padding.max and moves this object onto the target's position in its parent's space.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class ContentSizeFitter : MonoBehaviour
{
  public Transform target;
  UIWidget widget;

  public Rect padding;
  // Use this for initialization
  void Start()
  {
    widget = GetComponent<UIWidget>();
  }

  // Update is called once per frame
  void Update()
  {
    if (target != null)
    {
      var bounds = NGUIMath.CalculateRelativeWidgetBounds(target);
      widget.width = (int)bounds.size.x + (int)padding.max.x;
      widget.height = (int)bounds.size.y + (int)padding.max.y;

      var tmp = transform.localPosition;
      var targetPos = transform.parent != null ? transform.parent.InverseTransformPoint(target.position) : target.position;
      // The halving is integer division, so a padding.max.x of 21 adds 10.
      tmp.x = targetPos.x - (int)padding.min.x + (int)padding.max.x / 2;
      tmp.y = targetPos.y - (int)padding.min.y + (int)padding.max.y / 2;
      transform.localPosition = tmp;
    }
  }
}
