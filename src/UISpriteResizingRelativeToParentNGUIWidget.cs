/*
 * On enable, widens this widget to the parent's width plus padding, never below the width it had
 * in Awake. With a 100 minimum and padding 20, a 150-wide parent gives 170 and a 90-wide parent
 * gives 100.
 */
using UnityEngine;

public class UISpriteResizingRelativeToParentNGUIWidget : MonoBehaviour
{
    #region Publics

    public UIWidget parent;
    public int padding;

    #endregion

    #region Privates

    UIWidget widget;
    float minWidth;

    #endregion

    #region Methods

    void Awake()
    {
        widget = GetComponent<UIWidget>();

        minWidth = widget.localSize.x;
    }
    void OnEnable()
    {
        if (parent.width > minWidth)
            widget.width = parent.width + padding;
        else
            widget.width = (int)minWidth;
    }

    #endregion
}
