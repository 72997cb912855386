// The NGUI stand-in's link to the player loop: the `click`, `type` (an input's text, a slider's value) and
// `dump` lines act on the NGUI objects of the Unity stand-in's scene.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityStandIn;

public static class NGUIStandIn
{
    static bool registered;

    [StandInInit]
    public static void Register()
    {
        if (registered)
        {
            return;
        }
        registered = true;
        PlayerLoop.ClickHandler = Click;
        PlayerLoop.TypeHandler = Type;
        PlayerLoop.Dump += Dump;
    }

    // The first T on go, without adding one (placeholder-backed objects add on GetComponent).
    public static T Find<T>(GameObject go) where T : Component
    {
        var all = go.GetComponents<T>();
        return all.Length > 0 ? all[0] : null;
    }

    // Every T on t and under it, in hierarchy order.
    public static List<T> FindAll<T>(Transform t, List<T> list = null) where T : Component
    {
        list = list ?? new List<T>();
        list.AddRange(t.GetComponents<T>());
        foreach (Transform child in t)
        {
            FindAll(child, list);
        }
        return list;
    }

    static IEnumerable<GameObject> Active()
    {
        var stack = new Stack<Transform>();
        var roots = Roots();
        for (int i = roots.Count - 1; i >= 0; i--)
        {
            stack.Push(roots[i].transform);
        }
        while (stack.Count > 0)
        {
            var t = stack.Pop();
            if (t == null || !t.gameObject.activeSelf)
            {
                continue;
            }
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--)
            {
                stack.Push(t.GetChild(i));
            }
        }
    }

    // The root objects of every scene, in the order they were made.
    static List<GameObject> Roots()
    {
        var roots = new List<GameObject>();
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null)
            {
                roots.Add(t.gameObject);
            }
        }
        return roots;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // Null: no click receiver on go; else whether a click would reach it (no disabled UIButton).
    static bool? Clickable(GameObject go)
    {
        var buttons = go.GetComponents<UIButton>();
        if (buttons.Length > 0)
        {
            return Array.TrueForAll(buttons, b => b.isEnabled);
        }
        foreach (var b in go.GetComponents<MonoBehaviour>())
        {
            // A script with OnClick gets NGUI's clicks through its collider; placeholders carry none.
            if (b.enabled && (b is UIToggle || b is UIEventListener || b is UIEventTrigger
                || b.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null))
            {
                return true;
            }
        }
        return null;
    }

    static string LabelOf(GameObject go)
    {
        foreach (var label in FindAll<UILabel>(go.transform))
        {
            if (label.enabled && label.gameObject.activeInHierarchy)
            {
                return label.text;
            }
        }
        return "";
    }

    // By full path, else by path suffix, else by the text of a label on or under the button;
    // where several match, the last in hierarchy order (the one opened last, on top), or with
    // "#n" after the target the n-th of them (cards of one name side by side).
    static bool Click(string target)
    {
        int nth = 0;
        int mark = target.LastIndexOf('#');
        if (mark > 0 && int.TryParse(target.Substring(mark + 1), out nth))
        {
            target = target.Substring(0, mark);
        }
        List<GameObject> byPath = new List<GameObject>(), bySuffix = new List<GameObject>(), byLabel = new List<GameObject>();
        foreach (var go in Active())
        {
            if (Clickable(go) != true)
            {
                continue;
            }
            var path = PathOf(go.transform);
            if (path == target)
            {
                byPath.Add(go);
            }
            else if (path.EndsWith("/" + target, StringComparison.Ordinal))
            {
                bySuffix.Add(go);
            }
            else if (FindAll<UILabel>(go.transform).Exists(l => l.enabled && l.gameObject.activeInHierarchy && string.Equals(l.text?.Trim(), target, StringComparison.OrdinalIgnoreCase)))
            {
                byLabel.Add(go);
            }
        }
        var found = byPath.Count > 0 ? byPath : bySuffix.Count > 0 ? bySuffix : byLabel;
        var hit = nth > 0 ? (nth <= found.Count ? found[nth - 1] : null) : (found.Count > 0 ? found[found.Count - 1] : null);
        if (hit == null)
        {
            return false;
        }
        hit.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        hit.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        hit.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }

    // Into an input, its text; onto a slider, its value (a number from 0 to 1).
    static bool Type(string target, string text)
    {
        UIWidgetContainer hit = null;
        foreach (var go in Active())
        {
            var path = PathOf(go.transform);
            if (path == target || path.EndsWith("/" + target, StringComparison.Ordinal) || go.name == target)
            {
                UIWidgetContainer input = Find<UIInput>(go);
                input = input ?? Find<UISlider>(go);
                hit = input != null && input.enabled ? input : hit;
            }
        }
        if (hit is UISlider slider)
        {
            if (!float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float value))
            {
                return false;
            }
            slider.value = value;
            return true;
        }
        (hit as UIInput)?.Type(text);
        return hit != null;
    }

    static void Dump(TextWriter output)
    {
        foreach (var go in Active())
        {
            var path = PathOf(go.transform);
            foreach (var label in go.GetComponents<UILabel>())
            {
                if (label.enabled)
                {
                    output.WriteLine("label " + path + ": " + Line(label.text));
                }
            }
            var slider = Find<UISlider>(go);
            if (slider != null && slider.enabled)
            {
                output.WriteLine("slider " + path + ": " + slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            var clickable = Clickable(go);
            if (clickable != null)
            {
                output.WriteLine("button " + path + " [" + Line(LabelOf(go)) + "]" + (clickable == true ? "" : " disabled"));
            }
        }
    }

    static string Line(string text)
    {
        return (text ?? "").Replace("\n", "\\n");
    }
}
