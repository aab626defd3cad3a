/*
 * Loads translated text from StreamingAssets on first use. languages.txt lists the language names,
 * and each Translate_{language}.txt holds JSON categories mapping ids to text. These are flattened
 * into one table with lowercase keys, and the chosen language is saved in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Text.RegularExpressions;

public static class Translator
{
    public static string language { get; private set; }

    public static string[] languages { get; private set; }

    private static Dictionary<string, string> textSet;

    static Translator()
    {
        var path = string.Format("{0}/Translate/languages.txt", Application.streamingAssetsPath);
        var www = new WWW(path);
        while (!www.isDone) ;
        languages = www.text.SplitTrim(",");

        language = PlayerPrefs.GetString("Language");
        if (string.IsNullOrEmpty(language))
            language = Application.systemLanguage.ToString().Replace(" ", string.Empty);

        if (!languages.Contains(language))
            language = "English";
        SelectLanguage(language);
    }

    public static string GetText(string id)
    {
        // Lookups ignore case, and Regex.Unescape turns escapes such as \n into real characters.
        return Regex.Unescape(textSet.Get(id.ToLower()));
    }

    public static IEnumerable<string> GetIds()
    {
        return textSet.Keys;
    }

    public static bool HasId(string id)
    {
        return textSet.ContainsKey(id.ToLower());
    }

    public static void SwitchLanguage(string language)
    {
        if (!languages.Contains(language))
            return;
        if (Translator.language == language)
            return;

        SelectLanguage(language);
        SceneManager.LoadScene("TitleScene");
    }

    private static void SelectLanguage(string language)
    {
        var path = string.Format("{0}/Translate/Translate_{1}.txt", Application.streamingAssetsPath, language);
        var www = new WWW(path);
        while (!www.isDone) ;
        JSONObject json = new JSONObject(www.text, -2, false, false);

        textSet = new Dictionary<string, string>();
        foreach (var category in json.keys)
        {
            var childJson = json[category];
            foreach (var id in childJson.keys)
            {
                // An id repeated across two categories makes Add throw.
                textSet.Add(id.ToLower(), childJson[id].str);
            }
        }

        foreach (var id in textSet.Keys.ToList())
        {
            var text = textSet[id];

            // Replaces {$otherId} with that id's text, so "Hi {$name}" with name "Bob" becomes "Hi
            // Bob". Entries already rewritten earlier in this loop pass on their expanded text.
            var regex = new Regex(@"{\$(?<id>.*?)}");
            foreach (Match m in regex.Matches(text))
            {
                var matchId = m.Groups["id"].Value;
                text = text.Replace(m.Value, textSet.Get(matchId.ToLower()));
            }

            textSet[id] = text;
        }

        Translator.language = language;
        PlayerPrefs.SetString("Language", language);
    }
}
