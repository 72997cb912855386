// Stands in for NGUI's layout and scrolling: UIGrid, UITable, UIScrollView, UIDragScrollView,
// UICenterOnChild, UIWrapContent, SpringPanel, EnvelopContent, UITextList, UIFollowTarget.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
        CellSnap,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Custom,
    }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool sorted;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;

    void Start()
    {
        Reposition();
        enabled = false;
    }

    void Update()
    {
        Reposition();
        enabled = false;
    }

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        if (sorted || sorting == Sorting.Alphabetic)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        else if (sorting == Sorting.Custom && onCustomSort != null)
        {
            list.Sort(onCustomSort);
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        var list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public bool RemoveChild(Transform t)
    {
        if (t == null || t.parent != transform)
        {
            return false;
        }
        t.SetParent(null);
        return true;
    }

    // Cells run left to right and top to bottom (Vertical: top to bottom, then left to right),
    // maxPerLine to a line; the pivot shifts the block as a whole.
    public virtual void Reposition()
    {
        var list = GetChildList();
        int lines = maxPerLine > 0 ? maxPerLine : int.MaxValue;
        int maxX = 0, maxY = 0;
        for (int i = 0; i < list.Count; i++)
        {
            int a = i % lines, b = i / lines;
            int x = arrangement == Arrangement.Vertical ? b : a;
            int y = arrangement == Arrangement.Vertical ? a : b;
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            list[i].localPosition = new Vector3(cellWidth * x, -cellHeight * y, list[i].localPosition.z);
        }
        var po = NGUIMath.GetPivotOffset(pivot);
        var shift = new Vector3(Mathf.Lerp(0f, maxX * cellWidth, po.x), Mathf.Lerp(-maxY * cellHeight, 0f, po.y));
        foreach (var t in list)
        {
            t.localPosition -= shift;
        }
        onReposition?.Invoke();
    }
}

public class UITable : UIWidgetContainer
{
    public int columns;
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;
    public bool sorted;
    public UIGrid.OnReposition onReposition;

    void Start()
    {
        Reposition();
        enabled = false;
    }

    void Update()
    {
        Reposition();
        enabled = false;
    }

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        if (sorted)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        return list;
    }

    // Children go left to right, columns to a row (0: one row), each row below the tallest of
    // the row above, spaced by their widget bounds and padding.
    public void Reposition()
    {
        var list = GetChildList();
        float x = 0f, y = 0f, rowHeight = 0f;
        for (int i = 0; i < list.Count; i++)
        {
            if (columns > 0 && i > 0 && i % columns == 0)
            {
                x = 0f;
                y -= rowHeight + padding.y * 2f;
                rowHeight = 0f;
            }
            var b = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
            list[i].localPosition = new Vector3(x + padding.x - b.min.x, y - padding.y - b.max.y, list[i].localPosition.z);
            x += b.size.x + padding.x * 2f;
            rowHeight = Mathf.Max(rowHeight, b.size.y);
        }
        onReposition?.Invoke();
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    /// <summary>
    /// Nothing in this stub reads this flag, so content is never held inside the panel, unlike
    /// NGUI.
    /// </summary>
    public bool restrictWithinPanel = true;
    public OnDragNotification onDragFinished;
    public OnDragNotification onStoppedMoving;
    UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
    }

    public void ResetPosition()
    {
        MoveRelative(-transform.localPosition);
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        var co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
    }

    /// <summary>
    /// An empty body in this stub; NGUI updates the scroll bars from the content bounds.
    /// </summary>
    public void UpdateScrollbars(bool recalculateBounds = true)
    {
    }

    public void Press(bool pressed)
    {
        if (!pressed)
        {
            onDragFinished?.Invoke();
        }
    }

    /// <summary>
    /// An empty body in this stub, where NGUI moves the content with the pointer's drag.
    /// </summary>
    public void Drag()
    {
    }

    /// <summary>
    /// An empty body in this stub, where NGUI moves the content by the wheel delta.
    /// </summary>
    public void Scroll(float delta)
    {
    }
}

/// <summary>
/// Empty in this stub, so dragging a child moves no scroll view, unlike NGUI, which passes its
/// presses, drags and scrolls on to the scroll view.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
}

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;

    public void SortAlphabetically()
    {
        var list = new List<Transform>();
        foreach (Transform child in transform)
        {
            list.Add(child);
        }
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        foreach (var t in list)
        {
            t.SetAsLastSibling();
        }
        WrapContent();
    }

    /// <summary>
    /// Lays every child in one row itemSize apart, starting at zero, once per call; NGUI instead
    /// moves items that leave the panel to the other end as it scrolls.
    /// </summary>
    public void WrapContent()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            child.localPosition = new Vector3(itemSize * i++, 0f, 0f);
        }
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;
    public GameObject centeredObject { get; private set; }

    // Springs the scroll view above so that target stands at the panel's centre.
    public void CenterOn(Transform target)
    {
        var scroll = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (scroll == null || target == null)
        {
            return;
        }
        var panelTrans = scroll.panel.cachedTransform;
        var corners = scroll.panel.worldCorners;
        var offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint((corners[2] + corners[0]) * 0.5f);
        if (!scroll.canMoveHorizontally)
        {
            offset.x = 0f;
        }
        if (!scroll.canMoveVertically)
        {
            offset.y = 0f;
        }
        offset.z = 0f;
        SpringPanel.Begin(scroll.panel.gameObject, panelTrans.localPosition - offset, springStrength);
        centeredObject = target.gameObject;
        onCenter?.Invoke(centeredObject);
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    void Update()
    {
        AdvanceTowardsPosition();
    }

    protected virtual void AdvanceTowardsPosition()
    {
        var trans = transform;
        var before = trans.localPosition;
        var after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done)
        {
            after = target;
            enabled = false;
        }
        trans.localPosition = after;
        var panel = NGUIStandIn.Find<UIPanel>(gameObject);
        if (panel != null)
        {
            var co = panel.clipOffset;
            co.x -= after.x - before.x;
            co.y -= after.y - before.y;
            panel.clipOffset = co;
        }
        if (done && onFinished != null)
        {
            current = this;
            onFinished();
            current = null;
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        var sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

public class EnvelopContent : MonoBehaviour
{
    public Transform targetRoot;
    public int padLeft;
    public int padRight;
    public int padBottom;
    public int padTop;

    void Start()
    {
        Execute();
    }

    // Sizes the widget on this object to the bounds of the widgets under targetRoot, padded.
    public void Execute()
    {
        var widget = NGUIStandIn.Find<UIWidget>(gameObject);
        if (widget == null || targetRoot == null || transform.parent == null)
        {
            return;
        }
        var b = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, targetRoot);
        float x0 = b.min.x + padLeft, y0 = b.min.y + padBottom, x1 = b.max.x + padRight, y1 = b.max.y + padTop;
        widget.width = Mathf.RoundToInt(x1 - x0);
        widget.height = Mathf.RoundToInt(y1 - y0);
        var po = NGUIMath.GetPivotOffset(widget.pivot);
        transform.localPosition = new Vector3(Mathf.Lerp(x0, x1, po.x), Mathf.Lerp(y0, y1, po.y), transform.localPosition.z);
    }
}

/// <summary>
/// Empty in this stub: it holds and shows no lines of text, unlike NGUI's UITextList.
/// </summary>
public class UITextList : MonoBehaviour
{
}

public class UIFollowTarget : MonoBehaviour
{
    /// <summary>
    /// Only stored: nothing in this stub moves the object to follow target, unlike NGUI.
    /// </summary>
    public Transform target;
}
