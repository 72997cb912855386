// Stands in for NGUI's value controls: UIProgressBar, UISlider and UIInput keep a value and raise
// onChange (and UIInput onSubmit); UIInput's label shows its value.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            value = Mathf.Clamp01(value);
            if (mValue == value)
            {
                return;
            }
            // Only the clamped value is stored and onChange raised; NGUI also redraws the bar's
            // foreground and thumb here.
            mValue = value;
            var previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIInput : UIWidgetContainer
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public OnValidate onValidate;
    public int characterLimit;
    public bool isSelected;
    public UILabel label;
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value)
            {
                return;
            }
            mValue = value;
            if (label != null) label.text = value;
            Raise(onChange);
        }
    }

    // Typed text: each character passes onValidate and the character limit, as keys would.
    public void Type(string text)
    {
        var typed = "";
        foreach (var c in text)
        {
            var added = onValidate != null ? onValidate(typed, typed.Length, c) : c;
            if (added != '\0' && (characterLimit <= 0 || typed.Length < characterLimit))
            {
                typed += added;
            }
        }
        value = typed;
        Raise(onSubmit);
    }

    void Raise(List<EventDelegate> list)
    {
        var previous = current;
        current = this;
        EventDelegate.Execute(list);
        current = previous;
    }
}
