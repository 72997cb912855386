/*
 * A SpringPanel whose stopping threshold can be set. Each step springs the transform toward target
 * and subtracts the same movement from the panel's clip offset. Once the squared distance to
 * target drops below completeDelta, it disables itself and calls onFinished. The static Begin
 * reuses or adds this component and should be called instead of the base Begin to get this
 * behaviour.
 */
using SolleTo.Utils.Unity;
using UnityEngine;

public class SpringPanelCustom : SpringPanel
{
    UIPanel mPanel;
    Transform mTrans;
    UIScrollView mDrag;

    public float completeDelta = 0.01f;

    void Start()
    {
        // Components are cached in Start, so the first AdvanceTowardsPosition depends on Start
        // having run.
        mPanel = GetComponent<UIPanel>();
        mDrag = GetComponent<UIScrollView>();
        mTrans = transform;
    }

    override protected void AdvanceTowardsPosition()
    {
        float delta = RealTime.deltaTime;
        bool trigger = false;
        Vector3 before = mTrans.localPosition;
        Vector3 after = NGUIMath.SpringLerp(mTrans.localPosition, target, strength, delta);
        Vector3 diff = after - target;

        // The check uses squared length: 0.01 stops within 0.1 units, and 150 stops within about
        // 12.2.
        if(diff.sqrMagnitude < completeDelta)
        {
            // Disabling stops later updates, but this step's position is still applied below.
            enabled = false;
            trigger = true;
        }

        mTrans.localPosition = after;
        Vector3 offset = after - before;
        Vector2 co = mPanel.clipOffset;
        // The clip offset moves opposite to the transform: moving the panel +20 in x lowers
        // clipOffset.x by 20.
        co.x -= offset.x;
        co.y -= offset.y;
        mPanel.clipOffset = co;

        if (mDrag != null)
        {
            mDrag.UpdateScrollbars(false);
        }

        if (trigger && onFinished != null)
        {
            // current is set only for the callback's duration, so a handler can find the panel
            // that finished.
            current = this;
            onFinished();
            current = null;
        }
    }

    /// <summary>
    /// Hides the base Begin; delta sets the finish threshold and onFinished is cleared, so callers
    /// attach a callback after this returns.
    /// </summary>
    static public new SpringPanel Begin(GameObject go, Vector3 pos, float strength, float delta)
    {
        SpringPanelCustom sp = go.GetComponent<SpringPanelCustom>();
        if (sp == null) sp = go.AddComponent<SpringPanelCustom>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        sp.completeDelta = delta;
        return sp;
    }
}
