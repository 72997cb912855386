/*
 * Shows a stack of short-lived text popups as NGUI labels created under this object. AddMessage
 * builds a styled label, enqueues it and pushes the stack down one row. Update eases that shift
 * back to zero, lays messages out newest first going upward, and fades each one along its curves.
 * It removes at most one dead message per frame, from the queue head. Messages past a limit are
 * forced to start fading, and those past a cut-out count vanish at once. ClearMessages sets a flag
 * that Update uses to kill every message it walks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPopupMessageBox : MonoBehaviour
{
    #region Fields

    public bool applyGradient;

    public UIFont bitmapFont;

    /// <summary>
    /// Evaluated with seconds since creation while the message is still before its EndTime; the
    /// default rises from 0 to full alpha over 0.2 s.
    /// </summary>
    public AnimationCurve fadeInCurve = new AnimationCurve(
        new Keyframe(0f, 0f), new Keyframe(0.2f, 1f));

    /// <summary>
    /// Evaluated with seconds past EndTime. The time of its last key is how long fading lasts
    /// before the message is marked dead.
    /// </summary>
    public AnimationCurve fadeOutCurve = new AnimationCurve(
        new Keyframe(0f, 1f), new Keyframe(1f, 0f));

    public int fontSize = 20;

    public UILabel.Effect effect = UILabel.Effect.None;

    public Color effectColor = Color.black;

    public FontStyle fontStyle;

    public Color gradienBottom = new Color(0.7f, 0.7f, 0.7f);

    public Color gradientTop = Color.white;

    [Space(5)]
    public float mesageHeight = 20;

    /// <summary>
    /// Seconds of unscaled time before the fade-out begins.
    /// </summary>
    public float mesageLifeTime = .5f;

    /// <summary>
    /// Messages at this index or later, counting from 0 for the newest, are hidden and marked dead
    /// immediately.
    /// </summary>
    public int mesagesCutOut = 5;

    // if count of messages is greater, smooth fade is set
    [Space(15)]
    public int mesagesLimit = 3;

    public float mesageSpacing = 5;

    // font is set in ambigious manner 
    // one of following may be assigned null the 
    // variable whose value is has to be used is the one which is not null.
    [Space(5)]
    public float offsetLerpCoef = 0.1f;

    public Font trueTypeFont;

    private Keyframe[] fadeInFrames;

    /// <summary>
    /// Copied from the curves on the first Update that has messages. Only the last fade-out key's
    /// time is read afterwards, so later edits to the curve do not change the fade length.
    /// </summary>
    private Keyframe[] fadeOutFrames;

    /// <summary>
    /// Serialized but hidden; ambigiousFont uses it only when both public font fields are null.
    /// </summary>
    [HideInInspector][SerializeField]
    private UIFont font;

    /// <summary>
    /// Holds the oldest message at the head. It is created in Awake, so AddMessage must not be
    /// called before Awake runs.
    /// </summary>
    private Queue<MessageEntry> Messages;

    /// <summary>
    /// Vertical shift of the newest message. Example with height 20, spacing 5 and coefficient 0.1:
    /// one AddMessage makes it -25, then Update moves it to -22.5, then -20.25.
    /// </summary>
    private float offset;

    private bool clearFlag;

    #endregion Fields

    #region Properties

    /// <summary>
    /// The getter prefers trueTypeFont, then bitmapFont, then font. The setter clears the other two
    /// fields; a null or other-type value leaves all three unchanged.
    /// </summary>
    public UnityEngine.Object ambigiousFont
    {
        get
        {
            return trueTypeFont != null ? trueTypeFont : (bitmapFont != null ? bitmapFont : (UnityEngine.Object)font);
        }

        set
        {
            if (value is Font)
            {
                trueTypeFont = value as Font;
                bitmapFont = null;
                font = null;
            }
            else if (value is UIFont)
            {
                bitmapFont = value as UIFont;
                trueTypeFont = null;
                font = null;
            }
        }
    }

    #endregion Properties

    #region Methods

    public void AddMessage(string message)
    {
        AddMessage(message, Color.white);
    }

    public void AddMessage(string message, Color color)
    {
        MessageEntry Entry = Create();
        Entry.text = message;
        Entry.color = color;
        Messages.Enqueue(Entry);
        // Older messages keep their previous positions, one row higher relative to offset, and
        // Update slides the whole stack up as offset returns to 0.
        offset -= mesageHeight + mesageSpacing;
    }

    private void Awake()
    {
        Messages = new Queue<MessageEntry>();
    }

    private MessageEntry Create()
    {
        MessageEntry Entry = new MessageEntry();

        Entry.label = NGUITools.AddWidget<UILabel>(gameObject, int.MaxValue);
        Entry.label.name = "Popup Message";
        Entry.label.ambigiousFont = ambigiousFont;
        Entry.label.fontSize = fontSize;
        Entry.label.fontStyle = fontStyle;
        Entry.label.applyGradient = applyGradient;
        Entry.label.gradientTop = gradientTop;
        Entry.label.gradientBottom = gradienBottom;
        Entry.label.effectStyle = effect;
        Entry.label.effectColor = effectColor;
        // Lets the label size itself to its text.
        Entry.label.overflowMethod = UILabel.Overflow.ResizeFreely;
        Entry.label.enabled = true;

        // Unscaled time keeps messages fading even while Time.timeScale is 0.
        Entry.StartTime = Time.unscaledTime;
        Entry.EndTime = Time.unscaledTime + mesageLifeTime;
        Entry.dead = false;

        return Entry;
    }
    private void Update()
    {
        if (Messages == null || Messages.Count == 0)
            return;

        // hack
        if (fadeInFrames == null)
        {
            fadeInFrames = fadeInCurve.keys;
            fadeOutFrames = fadeOutCurve.keys;
        }

        float fadeMax = fadeOutFrames[fadeOutFrames.Length - 1].time;
        float time = Time.unscaledTime;
        float heightOffset = mesageHeight + mesageSpacing;

        offset = Mathf.Lerp(offset, 0, offsetLerpCoef);
        float messageOffset = offset;

        int index = 0;
        // Walks newest first, so index 0 is the latest message and sits lowest.
        foreach (var message in Messages.ToArray().Reverse())
        {

            message.transform.localPosition = new Vector3(0, messageOffset, 0);

            // Example with a limit of 3 and four messages: the oldest, at index 3, gets EndTime
            // set to now and starts fading out.
            if (index >= mesagesLimit && message.EndTime > time)
                message.EndTime = time;

            float elaspedTimeS = time - message.StartTime;
            // Negative before EndTime, so the fade-in curve applies; after that it counts seconds
            // into the fade-out.
            float remainingTimeS = time - message.EndTime;

            float alpha;

            if (remainingTimeS < 0)
                alpha = fadeInCurve.Evaluate(elaspedTimeS);
            else
                alpha = fadeOutCurve.Evaluate(remainingTimeS);

            // Example with a 0.5 s lifetime and a 1 s fade: 1.6 s after creation, 1.1 exceeds
            // fadeMax, so the message is hidden and marked dead.
            if (remainingTimeS > fadeMax || index >= mesagesCutOut || clearFlag)
            {
                alpha = 0;
                message.dead = true; // destroyed
            }

            Color color = message.color;
            color.a = alpha;
            message.color = color;

            messageOffset += heightOffset;
            ++index;
        }

        try
        {
            // Only the head is checked, so a dead newer message waits until the older ones ahead
            // of it are removed.
            var message = Messages.Peek();
            if (message.dead)
            {
                Messages.Dequeue();
                message.label.enabled = false;
                Destroy(message.label.gameObject);
            }
        }
        catch { }

        // The flag lasts for one pass, so messages added afterwards are unaffected.
        clearFlag = false;
    }

    public void ClearMessages()
    {
        clearFlag = true;
    }

    #endregion Methods

    #region Nested Classes

    /// <summary>
    /// Per-message timing and death state. Color, text and transform read and write the label
    /// directly.
    /// </summary>
    protected class MessageEntry
    {

        #region Fields

        public bool dead;

        public float EndTime;

        public UILabel label;

        public float StartTime;

        #endregion Fields

        #region Properties

        public Color color
        {
            get { return label.color; }
            set { label.color = value; }
        }

        public string text
        {
            get { return label.text; }
            set { label.text = value; }
        }

        public Transform transform
        {
            get { return label.cachedTransform; }
        }

        #endregion Properties
    }

    #endregion Nested Classes
}
