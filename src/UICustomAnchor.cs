/*
 * Every frame, lines this widget up with the left or right edge of a target widget along x while
 * keeping its own y. With the target at x 100 and 200 wide, an own width of 50 and margin 10, Left
 * gives 100 - 100 + 25 + 10 = 35 and Right gives 100 + 100 - 25 + 10 = 185.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class UICustomAnchor : MonoBehaviour
{
    #region Publics

    public enum Gravity
    {
        Left,
        Right
    }
    
    public Gravity gravity;
    public UIWidget target;
    public int margin;
    
    #endregion
    
    #region Privates

    UIWidget _widget;
    Transform _widgetTransfrom;
    Transform _targetTransfrom;

    #endregion

    #region Methods

    void Awake()
    {
        _widget = GetComponent<UIWidget>();
        _widgetTransfrom = _widget.transform;
        // target must be assigned before Awake; SetTarget replaces both the widget and this cached
        // transform.
        _targetTransfrom = target.transform;
    }

    public void SetTarget(UIWidget target)
    {
        this.target = target;
        _targetTransfrom = target.transform;
    }

    void Update()
    {
        Vector3 position = _targetTransfrom.localPosition;
        position.y = _widgetTransfrom.localPosition.y;
        
        if (gravity == Gravity.Left)
        {
            position.x -= (target.width * 0.5f);
            position.x += (_widget.width * 0.5f);
            position.x += margin;
        }
        else if (gravity == Gravity.Right)
        {
            position.x += (target.width * 0.5f);
            position.x -= (_widget.width * 0.5f);
            position.x += margin;
        }

        _widgetTransfrom.localPosition = position;
    }

    #endregion
}
