// Stand-in for the JSONObject library: JSON parsed and printed for real. Strings are kept raw (no unescaping or escaping),
// integers exactly as long, numbers in the invariant culture, object keys in insertion order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    Type type = Type.NULL;
    List<JSONObject> values = new List<JSONObject>();
    List<string> names = new List<string>();
    string text;
    long integer;
    double real;
    bool isInteger, isFloat, boolean;

    public JSONObject() { }
    public JSONObject(int value) : this((long)value) { }
    public JSONObject(long value) { type = Type.NUMBER; integer = value; real = value; isInteger = true; }
    public JSONObject(float value) { type = Type.NUMBER; real = value; isFloat = true; }
    public JSONObject(bool value) { type = Type.BOOL; boolean = value; }

    // Lenient parser; the depth and strictness options are accepted and ignored. Bad input gives a NULL object.
    public JSONObject(string json, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        if (string.IsNullOrWhiteSpace(json)) return;
        try
        {
            int i = 0;
            var parsed = Parse(json, ref i);
            SkipSpace(json, ref i);
            if (i < json.Length) throw new FormatException("text after the value at " + i);
            CopyFrom(parsed);
        }
        catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentOutOfRangeException)
        {
            UnityEngine.Debug.LogWarning("JSONObject: improper JSON: " + ex.Message);
        }
    }

    public static JSONObject StringObject(string value) => new JSONObject { type = Type.STRING, text = value };
    public static JSONObject arr => new JSONObject { type = Type.ARRAY };

    public bool IsNull => type == Type.NULL;
    public List<JSONObject> list => values;
    public List<string> keys => names;
    public string str => type == Type.STRING ? text : null;
    public long lng => type != Type.NUMBER ? 0 : isInteger ? integer : (long)real;
    public int i => (int)lng;
    public float f => type != Type.NUMBER ? 0 : isInteger ? integer : (float)real;
    public bool b => type == Type.BOOL && boolean;

    public bool HasField(string name) => type == Type.OBJECT && names.Contains(name);

    // A missing key reads as a fresh NULL object; setting turns a NULL object into an OBJECT and replaces an existing key.
    public JSONObject this[string name]
    {
        get
        {
            int at = type == Type.OBJECT ? names.IndexOf(name) : -1;
            // A missing key gives a new NULL object in this stub, unlike the JSONObject library,
            // which returns null.
            return at < 0 ? new JSONObject() : values[at];
        }
        set
        {
            if (type == Type.NULL) type = Type.OBJECT;
            if (type != Type.OBJECT) return;
            value = value ?? new JSONObject();
            int at = names.IndexOf(name);
            if (at < 0) { names.Add(name); values.Add(value); }
            else values[at] = value;
        }
    }

    public JSONObject this[int index] => values[index];

    public void Add(JSONObject value)
    {
        if (type == Type.NULL) type = Type.ARRAY;
        if (type == Type.ARRAY) values.Add(value ?? new JSONObject());
    }

    public void Add(string value) => Add(StringObject(value));

    public override string ToString()
    {
        var sb = new StringBuilder();
        Print(sb);
        return sb.ToString();
    }

    void Print(StringBuilder sb)
    {
        switch (type)
        {
            case Type.STRING: sb.Append('"').Append(text).Append('"'); break;
            case Type.BOOL: sb.Append(boolean ? "true" : "false"); break;
            case Type.NUMBER:
                if (isInteger) sb.Append(integer.ToString(CultureInfo.InvariantCulture));
                else if (isFloat) sb.Append(((float)real).ToString("R", CultureInfo.InvariantCulture));
                else sb.Append(real.ToString("R", CultureInfo.InvariantCulture));
                break;
            case Type.ARRAY:
                sb.Append('[');
                for (int k = 0; k < values.Count; k++) { if (k > 0) sb.Append(','); values[k].Print(sb); }
                sb.Append(']');
                break;
            case Type.OBJECT:
                sb.Append('{');
                for (int k = 0; k < values.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    sb.Append('"').Append(names[k]).Append("\":");
                    values[k].Print(sb);
                }
                sb.Append('}');
                break;
            default: sb.Append("null"); break;
        }
    }

    void CopyFrom(JSONObject o)
    {
        type = o.type; values = o.values; names = o.names; text = o.text;
        integer = o.integer; real = o.real; isInteger = o.isInteger; isFloat = o.isFloat; boolean = o.boolean;
    }

    static void SkipSpace(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

    static JSONObject Parse(string s, ref int i)
    {
        SkipSpace(s, ref i);
        char c = s[i];
        if (c == '{')
        {
            var o = new JSONObject { type = Type.OBJECT };
            i++;
            SkipSpace(s, ref i);
            if (s[i] == '}') { i++; return o; }
            while (true)
            {
                SkipSpace(s, ref i);
                if (s[i] != '"') throw new FormatException("expected a key at " + i);
                var name = RawString(s, ref i);
                SkipSpace(s, ref i);
                if (s[i++] != ':') throw new FormatException("expected ':' at " + (i - 1));
                o[name] = Parse(s, ref i);
                SkipSpace(s, ref i);
                if (s[i] == ',') { i++; continue; }
                if (s[i++] == '}') return o;
                throw new FormatException("expected ',' or '}' at " + (i - 1));
            }
        }
        if (c == '[')
        {
            var a = new JSONObject { type = Type.ARRAY };
            i++;
            SkipSpace(s, ref i);
            if (s[i] == ']') { i++; return a; }
            while (true)
            {
                a.values.Add(Parse(s, ref i));
                SkipSpace(s, ref i);
                if (s[i] == ',') { i++; continue; }
                if (s[i++] == ']') return a;
                throw new FormatException("expected ',' or ']' at " + (i - 1));
            }
        }
        if (c == '"') return StringObject(RawString(s, ref i));
        int start = i;
        while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
        var token = s.Substring(start, i - start);
        if (token == "null") return new JSONObject();
        if (token == "true") return new JSONObject(true);
        if (token == "false") return new JSONObject(false);
        long l;
        if (token.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(token, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
            return new JSONObject(l);
        double d;
        if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            return new JSONObject { type = Type.NUMBER, real = d };
        throw new FormatException("bad value '" + token + "' at " + start);
    }

    // The characters between the quotes as they are; a backslash only protects the next character.
    static string RawString(string s, ref int i)
    {
        int start = ++i;
        while (s[i] != '"') i += s[i] == '\\' ? 2 : 1;
        return s.Substring(start, i++ - start);
    }
}
