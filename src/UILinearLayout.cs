/*
 * Stacks a fixed list of NGUI widgets in a row or column inside this widget, aligned by gravity.
 * Each layout pass rebuilds the working list from items, skipping inactive ones when
 * checkForActive is set. It then sets each item's local position from the layout's size and the
 * widths or heights of the items placed before it. Start lays out at once; OnEnable and
 * UpdateLayout wait a frame, lay out, wait another frame and then run the callback. Only Left,
 * Right and Center act on a horizontal layout, and only Top, Bottom and Center on a vertical one;
 * other pairs leave positions unchanged.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Extensions;


public class UILinearLayout : MonoBehaviour
{
    #region Publics

    public enum Orientation
    {
        Horizontal,
        Vertical
    }

    public enum Gravity
    {
        Top,
        Left,
        Right,
        Bottom,
        Center
    }

    public Orientation orientation;
    public Gravity gravity;
    public bool checkForActive;
    public UIWidget[] items;

    #endregion
    
    #region Privates

    UIWidget _layout;
    List<Transform> _childs = new List<Transform>();
    /// <summary>
    /// _childs holds the transforms of _items at the same indexes; both are rebuilt together.
    /// </summary>
    List<UIWidget> _items = new List<UIWidget>();

    #endregion

    #region Methods

    void Awake()
    {
        _layout = GetComponent<UIWidget>();
        RefreshItems();
    }

    void Start()
    {
        UpdateLayoutInstant();
    }

    void OnEnable()
    {
        UpdateLayout();
    }

    void RefreshItems()
    {
        _items.Clear();
        _childs.Clear();

        for (int i = 0; i < items.Length; i++)
        {
            if (checkForActive && !items[i].isActiveAndEnabled)
                continue;

            _items.Add(items[i]);
        }

        for (int i = 0; i < _items.Count; i++)
        {
            _childs.Add(_items[i].transform);
        }
    }

    void ResizeLayout(int dimension)
    {
        // For a centred widget this keeps the top edge fixed: a change from 200 to 120 gives an
        // offset of 40, which moves the centre up 40. The int cast drops the half pixel on odd
        // differences.
        int offset = (int)((_layout.height - dimension) * 0.5f);
        _layout.height = dimension;
        Vector3 position = _layout.transform.localPosition;
        position.y += offset;
        _layout.transform.localPosition = position;
    }

    public void UpdateLayout()
    {
        UpdateLayout(null);
    }

    public void UpdateLayout(Action callback)
    {
        StartCoroutine(UpdateLayoutCoroutine(callback));
    }

    /// <summary>
    /// The callback runs two frames after the call, one frame after the positions are set.
    /// </summary>
    IEnumerator UpdateLayoutCoroutine(Action callback)
    {
        yield return null;
        UpdateLayoutInstant();
        yield return null;

        callback.SafeInvoke();
    }

    [ContextMenu("Execute")]
    void UpdateLayoutInstant()
    {
        // width collects the total width or height of the items, and lastSetWidth the running
        // offset from the starting edge.
        int width = 0;
        int lastSetWidth = 0;
        int margin = 0;

        RefreshItems();

        if (orientation == Orientation.Horizontal)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                width += _items[i].width;
            }


            switch (gravity)
            {
                case Gravity.Left:
                    for (int i = 0; i < _items.Count; i++)
                    {
                        Vector3 position = _childs[i].localPosition;
                        // Example: a layout 300 wide with items 100 and 50 wide puts item 0 at
                        // -100, spanning -150 to -50, and item 1 at -25, starting at -50.
                        position.x = -(_layout.width - _items[i].width) * 0.5f + lastSetWidth;
                        position.y = 0;
                        _childs[i].localPosition = position;

                        lastSetWidth += _items[i].width;
                    }
                    break;
                case Gravity.Right:
                    // Walks backwards so the last item sits flush with the right edge and the
                    // earlier ones follow to its left.
                    for (int i = _items.Count - 1; i >= 0; i--)
                    {
                        Vector3 position = _childs[i].localPosition;
                        position.x = (_layout.width - _items[i].width) * 0.5f - lastSetWidth;
                        position.y = 0;
                        _childs[i].localPosition = position;

                        lastSetWidth += _items[i].width;
                    }
                    break;
                case Gravity.Center:
                    // Example: a layout 300 wide with items 100 and 50 gives a margin of 75, so
                    // the pair spans -75 to 75. Unlike Left and Right, y is left as it was.
                    margin = (int)((_layout.width - width) * 0.5f);

                    for (int i = 0; i < _items.Count; i++)
                    {
                        Vector3 position = _childs[i].localPosition;
                        position.x = -(_layout.width - _items[i].width) * 0.5f + margin + lastSetWidth;
                        _childs[i].localPosition = position;

                        lastSetWidth += _items[i].width;
                    }
                    break;
            }
        }
        else if (orientation == Orientation.Vertical)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                width += _items[i].height;
            }

            switch (gravity)
            {
                case Gravity.Top:
                    // Only Top resizes the layout, to the items' total height, before stacking
                    // downward from its top edge.
                    ResizeLayout(width);

                    for (int i = 0; i < _items.Count; i++)
                    {
                        Vector3 position = _childs[i].localPosition;
                        position.x = 0;
                        position.y = (_layout.height - _items[i].height) * 0.5f - lastSetWidth;
                        _childs[i].localPosition = position;

                        lastSetWidth += _items[i].height;
                    }
                    break;
                case Gravity.Bottom:
                    for (int i = _items.Count - 1; i >= 0; i--)
                    {
                        Vector3 position = _childs[i].localPosition;
                        position.x = 0;
                        position.y = -(_layout.height - _items[i].height) * 0.5f + lastSetWidth;
                        _childs[i].localPosition = position;

                        lastSetWidth += _items[i].height;
                    }
                    break;
                case Gravity.Center:
                    // An odd leftover height is truncated to a whole pixel.
                    margin = (int)((_layout.height - width) * 0.5f);

                    for (int i = 0; i < _items.Count; i++)
                    {
                        Vector3 position = _childs[i].localPosition;
                        position.x = 0;
                        position.y = (_layout.height - _items[i].height) * 0.5f - margin - lastSetWidth;
                        _childs[i].localPosition = position;

                        lastSetWidth += _items[i].height;
                    }
                    break;
            }
        }
    }

    #endregion
}
