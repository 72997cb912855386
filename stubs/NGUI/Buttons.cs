// Stands in for NGUI's click receivers: UIButtonColor, UIButton, UIToggle, UIEventListener,
// UIEventTrigger, UIPlayAnimation, ActiveAnimation and AnimationOrTween. A click is the OnClick
// message (after OnPress true and false) sent to every script on the clicked object.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
        IgnoreDisabledState,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public Color defaultColor = Color.white;
    protected State mState = State.Normal;
    bool mEnabled = true;

    public virtual bool isEnabled
    {
        get { return enabled && mEnabled; }
        set
        {
            mEnabled = value;
            SetState(value ? State.Normal : State.Disabled, true);
        }
    }

    void Awake()
    {
        OnInit();
    }

    protected virtual void OnInit()
    {
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            SetState(isPressed ? State.Pressed : State.Normal, false);
        }
    }

    public virtual void SetState(State state, bool instant)
    {
        // Only the state is stored here, so no colour changes, unlike NGUI, whose UIButtonColor
        // tweens its target widget's colour to the one for the new state.
        mState = state;
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>
    /// These sprite names are never read in this stub, so a state change swaps no sprite, unlike
    /// NGUI's UIButton.
    /// </summary>
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public bool pixelSnap;

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            // A throwing handler is logged by the message's sender; the next click still goes through.
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}

public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;
    static readonly List<UIToggle> list = new List<UIToggle>();

    public int group;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (group == 0 || value || optionCanBeNone)
            {
                Set(value);
            }
        }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }

    public void Set(bool state, bool notify = true)
    {
        if (mIsActive == state)
        {
            return;
        }
        if (state && group != 0)
        {
            foreach (var other in list.ToArray())
            {
                if (other != this && other.group == group)
                {
                    other.Set(false, notify);
                }
            }
        }
        mIsActive = state;
        if (notify)
        {
            var previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    static UIEventListener()
    {
        NGUIStandIn.Register();
    }

    void OnClick()
    {
        onClick?.Invoke(gameObject);
    }

    void OnPress(bool isPressed)
    {
        onPress?.Invoke(gameObject, isPressed);
    }

    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        Run(pressed ? onPress : onRelease);
    }

    void OnClick()
    {
        Run(onClick);
    }

    void Run(List<EventDelegate> list)
    {
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(list);
            current = null;
        }
    }
}

// Animations take no time here: the clip counts as played at once.
public class UIPlayAnimation : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled)
        {
            // onFinished runs on every click while enabled, with no animation involved; NGUI's
            // UIPlayAnimation plays a clip first and can react to triggers other than a click.
            EventDelegate.Execute(onFinished);
        }
    }
}

public class ActiveAnimation : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool mPlaying;

    /// <summary>
    /// clipName, playDirection and disableCondition are ignored in this stub: nothing plays and the
    /// object is never disabled afterwards, unlike NGUI; onFinished runs on the next Update.
    /// </summary>
    public static ActiveAnimation Play(Animator animator, string clipName, AnimationOrTween.Direction playDirection, AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition)
    {
        var go = animator.gameObject;
        if (enableBeforePlay == AnimationOrTween.EnableCondition.EnableThenPlay)
        {
            go.SetActive(true);
        }
        var anim = go.GetComponent<ActiveAnimation>();
        if (anim == null)
        {
            anim = go.AddComponent<ActiveAnimation>();
        }
        anim.mPlaying = true;
        anim.enabled = true;
        return anim;
    }

    public void Reset()
    {
        mPlaying = false;
    }

    void Update()
    {
        if (mPlaying)
        {
            mPlaying = false;
            EventDelegate.Execute(onFinished);
        }
    }
}
