using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key in the player's language. Getter, set once the content is read, finds a text;
/// where it finds none (before the content: the privacy notice), the texts shipped in Resources
/// (lang_texts_en, lang_texts_ru, ...: a line "key=text" each; English for a language not shipped);
/// a key without text stands for itself.
/// </summary>
public static class Localisations
{
    public static string lang = "en";

    public static Func<string, string> Getter;

    static readonly Dictionary<string, string> local = new Dictionary<string, string>();

    /// <summary>
    /// The languages of the content, by code, with their content ids.
    /// </summary>
    public static readonly Dictionary<string, int> LangMap = new Dictionary<string, int>
    {
        { "en", 1 },
        { "ru", 2 },
        { "de", 3 },
        { "fr", 4 },
        { "es", 5 },
        { "pt", 6 },
        { "it", 7 },
        { "tr", 8 },
        { "zh", 9 },
        { "ja", 10 },
        { "ko", 11 }
    };

    /// <summary>
    /// Takes the system language where the content has it, English otherwise.
    /// </summary>
    public static void Init()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian: lang = "ru"; break;
            case SystemLanguage.German: lang = "de"; break;
            case SystemLanguage.French: lang = "fr"; break;
            case SystemLanguage.Spanish: lang = "es"; break;
            case SystemLanguage.Portuguese: lang = "pt"; break;
            case SystemLanguage.Italian: lang = "it"; break;
            case SystemLanguage.Turkish: lang = "tr"; break;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional: lang = "zh"; break;
            case SystemLanguage.Japanese: lang = "ja"; break;
            case SystemLanguage.Korean: lang = "ko"; break;
            default: lang = "en"; break;
        }
        TextAsset texts = Resources.Load<TextAsset>("lang_texts_" + lang) ?? Resources.Load<TextAsset>("lang_texts_en");
        foreach (string line in texts.text.Split('\n'))
        {
            int at = line.IndexOf('=');
            if (at > 0) local[line.Substring(0, at)] = line.Substring(at + 1).TrimEnd('\r');
        }
    }

    public static string Get(string key)
    {
        string text = Getter != null ? Getter(key) : null;
        if (text == null && key != null) local.TryGetValue(key, out text);
        return text ?? key;
    }
}
