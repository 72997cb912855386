/*
 * Resizes this widget to fit the child UIGrid each time the grid repositions. A vertical grid sets
 * the height to cellHeight times the child count, and a horizontal grid sets the width that way.
 * The other side becomes one cell, or zero when there are no children.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class UIGridContainer : MonoBehaviour
{
    #region Privates

    UIWidget _widget;
    Transform _widgetTransform;

    UIGrid _grid;
    Transform _gridTransform;

    #endregion

    #region Methods

    void Awake()
    {
        _widget = GetComponent<UIWidget>();
        _widgetTransform = _widget.transform;

        _grid = GetComponentInChildren<UIGrid>();
        _gridTransform = _grid.transform;
        _grid.onReposition += ResizeContainer;
    }

    void ResizeContainer()
    {
        if (_grid.arrangement == UIGrid.Arrangement.Vertical)
        {
            int prevHeight = _widget.height;
            
            _widget.width = _gridTransform.childCount <= 0 ? 0 : (int)_grid.cellWidth;
            _widget.height = (int)_grid.cellHeight * _gridTransform.childCount;

            // Example: a height change from 300 to 200 gives an offset of 50; the widget moves up
            // 50 and the grid down 50 in its own space, which leaves a child grid where it was.
            int offset = (int)((prevHeight - _widget.height) * 0.5f);

            Vector3 position = _widgetTransform.localPosition;
            position.y += offset;
            _widgetTransform.localPosition = position;

            position = _gridTransform.localPosition;
            position.y -= offset;
            _gridTransform.localPosition = position;
        }
        else if (_grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            _widget.width = (int)_grid.cellWidth * _gridTransform.childCount;
            _widget.height = _gridTransform.childCount <= 0 ? 0 : (int)_grid.cellHeight;

            _gridTransform.localPosition = new Vector3(0, 0);
        }
    }

    #endregion
}
