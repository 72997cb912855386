// Stands in for NGUI's rectangles and widgets: UIRect, UIWidget, UILabel, UIBasicSprite, UISprite,
// UITexture, UIDrawCall, UI2DSprite, UIPanel, UIRoot, UIAtlas, UIFont. They keep their values; nothing draws
// (so a label's link under a tap is the [url=...] link in its text).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate
    {
        OnEnable,
        OnUpdate,
        OnStart,
    }

    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    static UIRect()
    {
        NGUIStandIn.Register();
    }

    public abstract float alpha { get; set; }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    /// <summary>
    /// Empty in this stub, so no anchor moves anything; NGUI moves the rectangle's edges to its
    /// anchor targets here.
    /// </summary>
    public void UpdateAnchors()
    {
    }

    public void SetAnchor(Transform t)
    {
        SetAnchor(t != null ? t.gameObject : null);
    }

    public void SetAnchor(GameObject go)
    {
        foreach (var point in new[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor })
        {
            point.target = go != null ? go.transform : null;
        }
    }

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        SetAnchor(go, 0f, left, 0f, bottom, 1f, right, 1f, top);
    }

    public void SetAnchor(GameObject go, float left, int leftOffset, float bottom, int bottomOffset, float right, int rightOffset, float top, int topOffset)
    {
        SetAnchor(go);
        leftAnchor.relative = left;
        leftAnchor.absolute = leftOffset;
        bottomAnchor.relative = bottom;
        bottomAnchor.absolute = bottomOffset;
        rightAnchor.relative = right;
        rightAnchor.absolute = rightOffset;
        topAnchor.relative = top;
        topAnchor.absolute = topOffset;
    }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public delegate void OnDimensionsChanged();

    public Color color = Color.white;
    public OnDimensionsChanged onChange;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    /// <summary>
    /// Empty in this stub; NGUI rounds the widget's position and size to whole pixels here, and a
    /// sprite also takes its source size.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    string mText = "";
    public int fontSize = 16;
    public FontStyle fontStyle;
    public Effect effectStyle;
    public Color effectColor = Color.black;
    public Overflow overflowMethod;
    public Object ambigiousFont;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;

    public string text
    {
        get { return mText; }
        set
        {
            value = value ?? "";
            if (mText != value)
            {
                mText = value;
                onChange?.Invoke();
            }
        }
    }

    // No glyphs are laid out, so the tap is taken to land on the text's (first) [url=...] link.
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        int start = mText.IndexOf("[url=");
        int end = start < 0 ? -1 : mText.IndexOf(']', start);
        return end < 0 ? null : mText.Substring(start + 5, end - start - 5);
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    public Type type;
    public float fillAmount = 1f;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
    public UIAtlas atlas { get; set; }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;

    private UIDrawCall drawCall_;

    /// <summary>
    /// The draw call the texture is drawn in; here one of its own, made on first use.
    /// </summary>
    public UIDrawCall drawCall
    {
        get { return drawCall_ ?? (drawCall_ = new UIDrawCall()); }
    }
}

/// <summary>
/// A batch of widgets drawn with one material; keeps the material's values.
/// </summary>
public class UIDrawCall
{
    public Material dynamicMaterial = new Material();
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
}

public class UIPanel : UIRect
{
    public int depth;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }

    public Vector3[] worldCorners
    {
        get
        {
            var c = new Vector3(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y);
            var half = new Vector3(baseClipRegion.z * 0.5f, baseClipRegion.w * 0.5f);
            var corners = new[] { c - half, new Vector3(c.x - half.x, c.y + half.y), c + half, new Vector3(c.x + half.x, c.y - half.y) };
            for (int i = 0; i < 4; i++)
            {
                corners[i] = transform.TransformPoint(corners[i]);
            }
            return corners;
        }
    }

    /// <summary>
    /// Empty in this stub; NGUI rebuilds the panel's draw calls here.
    /// </summary>
    public void Refresh()
    {
    }
}

public class UIRoot : MonoBehaviour
{
    public int activeHeight = 720;
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
}

public class UIFont : MonoBehaviour
{
    public UIAtlas atlas { get; set; }
    public UIFont replacement { get; set; }
}
