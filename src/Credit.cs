/*
 * A typed amount of gold or gems. Every change that goes through the value property raises
 * OnUpdate, so listeners can refresh. Instances come from Gold, Gem, or Parse of text such as "120
 * gold". Add, Minus, Spend and the operators all change the same instance in place. Saving writes
 * only the number; loading writes the backing field, so it raises no OnUpdate and keeps the
 * current type.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class Credit : ISave
{
    public enum Type { None, Gold, Gem }

    public event Action OnUpdate;
    
    [ReadOnly]
    public Type type { get; private set; }

    [ShowInInspector]
    private int _value;
    public int value {
        get { return _value; }
        set {
            _value = value;
            if (OnUpdate != null) {
                OnUpdate();
            }
        }
    }

    private Credit(Type type, int value)
    {
        this.type = type;
        // This goes through the property, but no listener can be attached yet during construction.
        this.value = value;
    }

    /// <summary>
    /// Keys are lower case, and Parse lowers the word first, so "Gold" and "gold" give the same
    /// type.
    /// </summary>
    private static Dictionary<string, Type> typeDictionary =
        new Dictionary<string, Type> {
            { "gem", Type.Gem },
            { "gold", Type.Gold }
        };

    public static bool CanParse(string str)
    {
        // Matches anywhere in the string, so leading text passes, but Parse then splits on white
        // space and expects the number first.
        Regex reg = new Regex(@"\d+\s+(gem|gold|Gem|Gold)");
        return reg.IsMatch(str);
    }

    public static Credit Parse(string str)
    {
        if (!CanParse(str)) {
            Debug.LogError("Can't Parse " + str);
            return null;
        }

        // Any run of white space between number and type counts as one separator, as in CanParse.
        var parts = str.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

        // For example, "  30   Gem" splits into ["30", "Gem"] and gives a Gem credit of 30.
        var amount = parts[0].ToInt();
        var typeString = parts[1];

        return new Credit(typeDictionary[typeString.ToLower()], amount);
    }

    public static Credit Gold(int value)
    {
        return new Credit(Type.Gold, value);
    }

    public static Credit Gem(int value)
    {
        return new Credit(Type.Gem, value);
    }

    public static implicit operator int(Credit credit)
    {
        return credit.value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
    
    /// <summary>
    /// Same as value = value + value.
    /// </summary>
    public void Acquire(int value)
    {
        this.value += value;
    }

    public void Add(Credit c)
    {
        // Both credits must have the same type. Minus also refuses a result below zero and leaves
        // value unchanged when it does.
        if (type != c.type)
            throw new Exception("TypeMisMatch " + type + ", " + c.type);

        value += c.value;
    }

    public void Minus(Credit c)
    {
        if (type != c.type)
            throw new Exception("TypeMisMatch " + type + ", " + c.type);

        var after = value - c.value;

        if (after < 0)
            throw new Exception("Credit < 0 ..." + value);

        value = after;
    }

    /// <summary>
    /// Unlike Minus, this checks neither type nor result, so value can drop below zero.
    /// </summary>
    public void Spend(int value)
    {
        this.value -= value;
    }

    /// <summary>
    /// Both c++ and ++c increase the same object, because the operator mutates its operand and
    /// returns it.
    /// </summary>
    public static Credit operator ++(Credit c1)
    {
        c1.value = c1.value + 1;

        return c1;
    }

    /// <summary>
    /// c + 5 changes c itself and returns it; no new Credit is made. The - operator below works the
    /// same way.
    /// </summary>
    public static Credit operator +(Credit c, int value)
    {
        c.value += value;

        return c;
    }

    public static Credit operator -(Credit c, int value)
    {
        c.value -= value;

        return c;
    }

    /// <summary>
    /// The identifier is the lower-case type name, for example "gold".
    /// </summary>
    public string GetIdentifier()
    {
        return type.ToString().ToLower();
    }

    public void FromSaveData(JSONObject json)
    {
        _value = (int)json.lng;
    }

    public JSONObject ToSaveData()
    {
        return new JSONObject(value);
    }
}
