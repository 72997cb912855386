/*
 * Scrolls an NGUI scroll view until a chosen child lines up with an anchor point, either by a
 * direct spring or by a spinning animation. Awake caches the scroll view and the first UIGrid and
 * UIWrapContent at or below it. Init must run after the grid is filled to record its children,
 * sort and wrap them, and jump to the first child. ScrollTo by index looks the child up in that
 * list. ScrollTo by transform measures the child-to-anchor offset in scroll-view space, then
 * either starts a SpringPanel or runs Crt_Anim_InCenter, which drives SpringPanelCustom for 1.5
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIScrollView))]
public class WrapScroll : MonoBehaviour
{
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }

    public Orientation orientation;
    public Transform anchor;
    /// <summary>
    /// Collider that blocks drags while enabled; Awake switches it off and SetCanDraggable(false)
    /// turns it back on.
    /// </summary>
    public BoxCollider touchBlocker;
    /// <summary>
    /// Squared-distance threshold for the final spring of an animated scroll; 150 stops within
    /// about 12.2 units.
    /// </summary>
    public float completeDelta = 150;
    /// <summary>
    /// How many whole grid lengths the animated scroll travels past the destination.
    /// </summary>
    public int scrollMult = 5;

    UIScrollView _scroll;
    UIWrapContent _wrap;
    UIGrid _grid;
    Transform _scrollTrans;
    List<Transform> _items;
    /// <summary>
    /// Set by Crt_TimerAnim; the animation loop keeps going until it becomes true.
    /// </summary>
    bool _endAnim;
    /// <summary>
    /// Last callback passed to ScrollTo; it is kept when later calls pass none.
    /// </summary>
    SpringPanel.OnFinished _onComplete;
    public UIGrid grid { get { return _grid; } }

    void Awake()
    {
        _scroll = GetComponent<UIScrollView>();
        _grid = transform.GetComponentInChildren<UIGrid>();
        _wrap = transform.GetComponentInChildren<UIWrapContent>();
        _scrollTrans = _scroll.transform;
        _items = new List<Transform>();

        // Every instance starts draggable, whatever state the collider had in the scene.
        if(touchBlocker != null)
        {
            touchBlocker.enabled = false;
        }
    }

    public void Init()
    {
        _items.Clear();
        // Only children present now are recorded, so children added later can't be reached by
        // index until Init runs again.
        List<Transform> childs = _grid.GetChildList();

        foreach(Transform child in childs)
        {
            _items.Add(child);
        }

        _scroll.ResetPosition();
        // Children are sorted by name and repositioned by the wrap content before scrolling to
        // index 0.
        _wrap.SortAlphabetically();
        _wrap.WrapContent();

        ScrollTo(0);
    }

    /// <summary>
    /// Detaches each child before Destroy because Destroy takes effect at the end of the frame; the
    /// index list stays empty until Init runs again.
    /// </summary>
    public void ClearGrid()
    {
      _items.Clear();
      List<Transform> childs = _grid.GetChildList();
      foreach(Transform child in childs)
      {
          child.parent = null;
          Destroy(child.gameObject);
      }
    }

    public void SetCanDraggable(bool val)
    {
        if(touchBlocker != null)
        {
            touchBlocker.enabled = !val;
        }
    }

    public void ScrollTo(int index, bool anim = false, System.Action onComplete = null)
    {
        Log.Info("[WrapScroll::ScrollTo] try to scroll to index: " + index);
        // Out-of-range indices, including any index before Init fills the list, are ignored after
        // logging.
        if(_items.Count <= index || index < 0)
        {
            return;
        }

        ScrollTo(_items[index], anim, onComplete);
    }

    public void ScrollTo(Transform target, bool anim = false, System.Action onComplete = null)
    {
        if(onComplete != null)
        {
            // Wraps the action as a SpringPanel.OnFinished delegate and keeps it for later calls.
            _onComplete = () => onComplete();
        }

        Vector3 target2Anchor = Vector3.zero;
        // Without an anchor the target is the centre of the panel's clipped area, halfway between
        // its bottom-left and top-right world corners.
        if(anchor == null)
        {
            Vector3[] corners = _scroll.panel.worldCorners;
            Vector3 center = (corners[2] + corners[0]) * 0.5f;
            target2Anchor = center;
        }
        else
        {
            target2Anchor = anchor.position;
        }

        // Both points are converted into scroll-view local space; a child at local (300, 0) and an
        // anchor at (100, 0) give an offset of (200, 0), moving the view to x − 200.
        Vector3 localTarget = _scrollTrans.InverseTransformPoint(target.position);
        Vector3 localAnchor = _scrollTrans.InverseTransformPoint(target2Anchor);
        Vector3 offset = localTarget - localAnchor;

        // Axes the view can't scroll along are zeroed, so a horizontal list only moves in x.
        if(!_scroll.canMoveHorizontally) offset.x = 0;
        if(!_scroll.canMoveVertically) offset.y = 0;

        offset.z = 0;

        if(anim)
        {
            Vector3 finalPos = _scrollTrans.localPosition - offset;
            GameObject go = _scroll.panel.gameObject;

            // Disables any spring already on the scroll view before the animation takes over.
            DisableSpring();

            // Width is child count times the cell size along the orientation: 10 items of 100 give
            // 1000, and the animation target lies 1000 × scrollMult = 5000 units along that axis
            // beyond finalPos.
            StartCoroutine(Crt_Anim_InCenter(go, finalPos,
              _grid.GetChildList().Count * (orientation == Orientation.Vertical ? _grid.cellHeight : _grid.cellWidth)));
        }
        else
        {
          Vector3 v = Vector3.zero;

          // When the view is already at the destination, the target is moved 1 unit in x so the
          // spring still has distance to travel.
          if (_scrollTrans.localPosition.Equals(_scroll.panel.cachedTransform.localPosition - offset))
            {
                v = new Vector3(1.0f, 0.0f, 0.0f);
            }
            // Uses NGUI's stock spring with strength 10, not the custom threshold.
            SpringPanel sp = SpringPanel.Begin(_scroll.panel.gameObject, _scrollTrans.localPosition - offset + v, 10f);
            // Only a callback given to this call is attached, so a stored one does not fire again.
            if (onComplete != null)
            {
                sp.onFinished = _onComplete;
            }
        }
    }

    IEnumerator Crt_Anim_InCenter(GameObject go, Vector3 offset, float width)
    {
        // The timer resets _endAnim to false, then ends the loop below 1.5 seconds later.
        StartCoroutine(Crt_TimerAnim());

        // Strength rises by 0.05 each frame until it reaches about 1, roughly 20 frames, then
        // holds there.
        float speedAnim = 0;
        // The extra distance is a whole number (scrollMult) of grid lengths along the scroll axis,
        // added to the destination.
        Vector3 animOffset = (orientation == Orientation.Vertical
            ? new Vector3(0, width * scrollMult, 0)
            : new Vector3(width * scrollMult, 0, 0)) + offset;

        while(!_endAnim)
        {
            if(speedAnim < 1)
            {
                speedAnim += 0.05f;
            }
            // Called every frame toward the same far point, so the spring keeps moving with the
            // current strength and a 0.01 threshold.
            SpringPanelCustom.Begin(go, animOffset, speedAnim, 0.01f);
            yield return new WaitForEndOfFrame();
        }

        // After the timer ends, the spring restarts at full strength toward the same point and
        // finishes within completeDelta.
        DisableSpring();

        SpringPanel panel = SpringPanelCustom.Begin(go, animOffset, 1f, completeDelta);
        // Attaches whatever callback is stored, including one kept from an earlier call when this
        // one passed none.
        panel.onFinished = _onComplete;
    }

    IEnumerator Crt_TimerAnim()
    {
        _endAnim = false;
        // WaitForSeconds follows Time.timeScale, so the 1.5 seconds are scaled time.
        yield return new WaitForSeconds(1.5f);
        _endAnim = true;
    }

    void DisableSpring()
    {
        // A SpringPanelCustom on the scroll view also matches here, because it derives from
        // SpringPanel.
        SpringPanel sp = _scrollTrans.GetComponent<SpringPanel>();

        if(sp != null)
        {
            sp.enabled = false;
        }
    }
}
