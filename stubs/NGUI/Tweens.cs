// Stands in for NGUI's tweens: UITweener and TweenAlpha, TweenColor, TweenScale, TweenPosition.
// An enabled tween advances on the player loop's Updated event, sets its value and, when done,
// fires onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;

    public AnimationCurve animationCurve;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float mFactor;
    float mDirection = 1f;
    float mWait = -1f;

    static UITweener()
    {
        NGUIStandIn.Register();
    }

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    void OnEnable()
    {
        UnityStandIn.PlayerLoop.Updated += Tick;
    }

    void OnDisable()
    {
        UnityStandIn.PlayerLoop.Updated -= Tick;
    }

    void Tick()
    {
        if (this == null)
        {
            UnityStandIn.PlayerLoop.Updated -= Tick;
            return;
        }
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        if (mWait < 0f)
        {
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= delta;
            return;
        }
        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            var previous = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = previous;
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        mWait = -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void ResetToBeginning()
    {
        mWait = -1f;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            var rect = NGUIStandIn.Find<UIRect>(gameObject);
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    Color mValue = Color.white;

    public Color value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            var widget = NGUIStandIn.Find<UIWidget>(gameObject);
            if (widget != null)
            {
                // When the object has no widget, nothing is coloured here; NGUI's TweenColor then
                // colours a light, a sprite renderer or the renderer's material instead.
                widget.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Vector3.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace)
            {
                transform.position = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Vector3.Lerp(from, to, factor);
    }
}
