using SimpleJSON;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/Configs/localized_text; an unknown key reads as itself.
/// </summary>
public static class LocalizedText
{
    private static JSONNode texts;

    public static string Text(string key)
    {
        if (texts == null)
        {
            texts = JSON.Parse(Resources.Load<TextAsset>("Configs/localized_text").text);
        }
        string text = texts[key].Value;
        return string.IsNullOrEmpty(text) ? key : text;
    }
}
