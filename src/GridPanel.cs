/*
 * Creates a vertical NGUI column of wide yellow or green buttons under a parent transform. The
 * constructor builds a "gridPanel" object, optionally with its own UIPanel, and a child "grid"
 * that holds the UIGrid and a sizing UIWidget. AddButton instantiates buttons into that child, and
 * Clear destroys them.
 */
using System;
using UnityEngine;
using EvriNex.Infrastructure;

public class GridPanel
{
    private UIGrid grid_;

    private PrefabsManagerNGUI prefabsManager_;

    public GameObject gameObject;


    public GridPanel(Transform parent,  bool addPanel, bool center, int width = 220, int height = 50)
    {
        var panelGo = new GameObject("gridPanel");
        panelGo.transform.SetParent(parent, false);
        // Layer 5 is Unity's built-in UI layer.
        panelGo.layer = 5;
        if (addPanel)
        {
            var panel = panelGo.AddComponent<UIPanel>();
            panel.depth = 10;
        }

        gameObject = new GameObject("grid");
        gameObject.transform.SetParent(panelGo.transform, false);
        gameObject.layer = 5;
        grid_ = gameObject.AddComponent<UIGrid>();
        grid_.cellWidth = width;
        grid_.cellHeight = height;
        grid_.arrangement = UIGrid.Arrangement.Vertical;

        var widget = gameObject.AddComponent<UIWidget>();
        widget.width = width;
        widget.height = height;
        if (center == true)
        {
            grid_.pivot = UIWidget.Pivot.Center;
            // All four anchor edges sit on the parent's centre with zero offsets.
            widget.SetAnchor(parent.gameObject, 0.5f, 0, 0.5f, 0, 0.5f, 0, 0.5f, 0);
        }
        else
        {
            grid_.pivot = UIWidget.Pivot.Bottom;
            // The left and right edges sit on the parent's horizontal centre and the bottom on its
            // bottom edge. The top sits 80 + height above the bottom, e.g. 130 pixels for the
            // default height of 50.
            widget.SetAnchor(parent.gameObject, 0.5f, 0, 0, 0, 0.5f, 0, 0, 80 + height);
        }
    }

    public void AddButton(string title, Action callback, int? width = null, bool isGreen = false)
    {
        SingletonManager.Get(out prefabsManager_);
        if (width == null)
        {
            // A null width falls back to the grid's cell width, which is 220 by default.
            width = (int)grid_.cellWidth;
        }

        UIButton butt;
        if (isGreen == false)
        {
            butt = prefabsManager_.InstantiateNGUIInAndSetUIText<UIButton>("UIWideButtonYellow", gameObject, title);
        }
        else
        {
            butt = prefabsManager_.InstantiateNGUIInAndSetUIText<UIButton>("UIWideButtonGreen", gameObject, title);
        }
        butt.GetComponent<UIWidget>().width = width.Value;
        ButtonSet.Up(butt, callback, ButtonSetGroup.Undefined, true, false);
        butt.GetComponent<UIWidget>().depth = 5;
        // The label is drawn one depth above its button so the text stays on top.
        butt.GetComponentInChildren<UILabel>().GetComponent<UIWidget>().depth = 6;
    }

    public void Clear()
    {
        // Object.Destroy takes effect at frame end, so the children stay listed until then.
        for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(gameObject.transform.GetChild(i).gameObject);
        }
    }
}
