/*
 * Turns a translated script text into speaker-tagged lines for speech dialogs. The text is read
 * under "script_" plus the script id, unescaped, split on newlines, and each line is parsed as
 * "name: speech". A per-script map of speaker positions is attached; it is created empty the first
 * time an id is requested and kept in the serialized list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Sirenix.OdinInspector;

public class SpeechScript
{
    public Dictionary<string, Position> positions;
    public Speech[] speechs;

    public enum Position
    {
        Left, Right
    }
}

public class Speech
{
    public readonly string id;
    public readonly string text;

    public Speech(string owner, string speech)
    {
        // Speaker ids are lowercased so they match the lowercased keys used elsewhere.
        this.id = owner.ToLower();
        this.text = speech;
    }
}

public class SpeechTable : SingletonScriptableObject<SpeechTable>
{
    /// <summary>
    /// Searches the list linearly; a missing id gets a new empty entry, which is then found again
    /// with Single. The returned dictionary is a reference, so changes to it persist in the table.
    /// </summary>
    private Dictionary<string, SpeechScript.Position> GetPositions(string id)
    {
        foreach (var kv in instance.positions)
        {
            if (kv.id == id)
                return kv.positions;
        }

        instance.positions.Add(new PositionKV
        {
            id = id,
            positions = new Dictionary<string, SpeechScript.Position>()
        });

        return instance.positions.Where(kv => kv.id == id).Single().positions;
    }

    [TableList]
    [SerializeField]
    private List<PositionKV> positions;

    private struct PositionKV
    {
        public string id;
        public Dictionary<string, SpeechScript.Position> positions;
    }

    public static SpeechScript GetSpeechScript(string scriptId)
    {
        // Accepts an ASCII or full-width colon after a word-character name; e.g. "Knight: Hello"
        // gives owner "knight" and text "Hello".
        var regex = new Regex(@"^(?<name>[\w_\d]+)\s*(:|：)(?<speech>.*)$");
        string text = Translator.GetText("script_" + scriptId);
        // Unescape turns literal escape sequences such as "\n" in the translated text into real
        // newlines before splitting.
        text = Regex.Unescape(text);
        string[] speeches = Regex.Split(text, "\n");

        var texts = new Speech[speeches.Length];

        for (int i = 0; i < speeches.Length; i++)
        {
            string speech = speeches[i];

            // Lines without a speaker prefix keep their full text with an empty owner.
            if (!regex.IsMatch(speech))
            {
                texts[i] = new Speech(string.Empty, speeches[i]);
                continue;
            }

            var match = regex.Match(speech);
            var groups =  match.Groups;
            string owner = groups["name"].Value.Trim();
            string s = groups["speech"].Value.Trim();

            texts[i] = new Speech(owner, s);
        }

        var script = new SpeechScript();
        script.positions = instance.GetPositions(scriptId);
        script.speechs = texts;
        return script;
    }
}
