// Stands in for NGUI's helpers: NGUITools, NGUIMath, RealTime, UICamera, UICursor and the
// UIWidgetContainer base of controls.
using System;
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = UnityEngine.Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            var t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject("GameObject");
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        return go;
    }

    public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
    {
        var widget = AddChild(go).AddComponent<T>();
        widget.name = typeof(T).Name;
        widget.depth = depth;
        return widget;
    }

    public static void DestroyChildren(this Transform t)
    {
        while (t.childCount > 0)
        {
            var child = t.GetChild(0);
            child.SetParent(null);
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// NGUI detaches a GameObject or Transform from its parent before destroying it, and for a
    /// Transform destroys its GameObject; this stub hands the object straight to Unity, so a
    /// GameObject stays a child until the end of the frame, and a Transform is refused, as Unity
    /// does not destroy Transform components.
    /// </summary>
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj != null)
        {
            UnityEngine.Object.Destroy(obj);
        }
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go != null ? FindInParents<T>(go.transform) : null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (; trans != null; trans = trans.parent)
        {
            var comp = NGUIStandIn.Find<T>(trans.gameObject);
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    public static GameObject GetRoot(GameObject go)
    {
        var t = go.transform;
        while (t.parent != null)
        {
            t = t.parent;
        }
        return t.gameObject;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>
    /// Empty in this stub, so nothing happens; NGUI resizes the object's box collider to fit its
    /// widgets.
    /// </summary>
    public static void UpdateWidgetCollider(GameObject go)
    {
    }
}

public static class NGUIMath
{
    // 0xRRGGBBAA
    public static Color HexToColor(uint val)
    {
        return new Color(((val >> 24) & 0xFF) / 255f, ((val >> 16) & 0xFF) / 255f, ((val >> 8) & 0xFF) / 255f, (val & 0xFF) / 255f);
    }

    // Share of the way covered in deltaTime by a spring of the given strength.
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, 1f - Mathf.Exp(-strength * deltaTime));
    }

    // x: 0 left, 0.5 centre, 1 right; y: 0 bottom, 0.5 centre, 1 top.
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        var v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom)
        {
            v.x = 0.5f;
        }
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight)
        {
            v.x = 1f;
        }
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right)
        {
            v.y = 0.5f;
        }
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight)
        {
            v.y = 1f;
        }
        return v;
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    // Bounds, in relativeTo's space, of the active widgets on content and under it.
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        var b = new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        foreach (var w in NGUIStandIn.FindAll<UIWidget>(content))
        {
            if (!w.enabled || !w.gameObject.activeInHierarchy)
            {
                continue;
            }
            var po = GetPivotOffset(w.pivot);
            var min = new Vector3(-po.x * w.width, -po.y * w.height);
            foreach (var corner in new[] { min, min + new Vector3(w.width, w.height) })
            {
                var p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (!any)
                {
                    b = new Bounds(p, Vector3.zero);
                    any = true;
                }
                b.Encapsulate(p);
            }
        }
        return b;
    }
}

public static class RealTime
{
    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }

    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}

public class UIWidgetContainer : MonoBehaviour
{
    static UIWidgetContainer()
    {
        NGUIStandIn.Register();
    }
}

public class UICamera : MonoBehaviour
{
    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta,
    }

    public class MouseOrTouch
    {
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    public static Camera currentCamera;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static RaycastHit lastHit;

    void Awake()
    {
        if (currentCamera == null)
        {
            currentCamera = NGUIStandIn.Find<Camera>(gameObject);
        }
    }
}

// The drag cursor: Set shows an item at the pointer, Clear hides it.
public class UICursor : MonoBehaviour
{
    public static event Action Seted;
    public static event Action Cleared;

    public static UIAtlas atlas { get; private set; }
    public static string spriteName { get; private set; }
    public static string text { get; private set; }

    public static void Set(UIAtlas atlas, string spriteName, string text)
    {
        UICursor.atlas = atlas;
        UICursor.spriteName = spriteName;
        UICursor.text = text;
        Seted?.Invoke();
    }

    public static void Clear()
    {
        atlas = null;
        spriteName = null;
        text = null;
        Cleared?.Invoke();
    }
}
