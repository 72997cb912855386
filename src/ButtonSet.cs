using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets up buttons: a click callback and a group, so that a whole group (the HUD buttons while a
/// window opens, for example) can be disabled and enabled again at once.
/// </summary>
public static class ButtonSet
{
    private static readonly Dictionary<ButtonSetGroup, List<UIButton>> groups_ = new Dictionary<ButtonSetGroup, List<UIButton>>();
    private static readonly HashSet<ButtonSetGroup> disabled_ = new HashSet<ButtonSetGroup>();

    /// <summary>
    /// Makes the button call callback on click (in place of its earlier callbacks when replace is
    /// set) and puts it in the group; a lockable button follows the group's EnableGroup.
    /// </summary>
    public static void Up(this Component target, Action callback, ButtonSetGroup group = ButtonSetGroup.Undefined, bool replace = true, bool lockable = true)
    {
        UIButton button = target.GetComponent<UIButton>();
        if (replace)
        {
            button.onClick.Clear();
        }
        if (callback != null)
        {
            button.onClick.Add(new EventDelegate(() => callback()));
        }
        if (lockable)
        {
            Add(button, group);
        }
    }

    public static void Up(this Component target, ButtonSetGroup group)
    {
        Add(target.GetComponent<UIButton>(), group);
    }

    public static void EnableGroup(ButtonSetGroup group, bool enable = true)
    {
        if (enable)
        {
            disabled_.Remove(group);
        }
        else
        {
            disabled_.Add(group);
        }
        List<UIButton> buttons;
        if (groups_.TryGetValue(group, out buttons))
        {
            buttons.RemoveAll(button => button == null);
            foreach (UIButton button in buttons)
            {
                button.isEnabled = enable;
            }
        }
    }

    private static void Add(UIButton button, ButtonSetGroup group)
    {
        List<UIButton> buttons;
        if (!groups_.TryGetValue(group, out buttons))
        {
            buttons = new List<UIButton>();
            groups_[group] = buttons;
        }
        if (!buttons.Contains(button))
        {
            buttons.Add(button);
        }
        button.isEnabled = !disabled_.Contains(group);
    }
}
