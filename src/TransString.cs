/*
 * A translatable string with {key} placeholders. In Id mode the text is looked up through
 * Translator on every GetText, so it follows the current language; Form mode uses the given text
 * as is. Parameters are getters evaluated at read time, and the update events fire when a
 * parameter is added or an Updatable parameter changes.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class TransString
{
    public enum Type
    {
        Id,
        Form,
    }

    public event System.Action OnUpdateValue;
    public event System.Action<string> OnUpdate;

    private string form;
    private readonly Dictionary<string, System.Func<object>> paramGetters;

    private string formId;
    private Type type;

    public TransString(string form, Type type = Type.Id)
    {
        this.type = type;
        this.form = form;
        if (type == Type.Id)
        {
            formId = form;
            this.form = Translator.GetText(formId);
        }
        paramGetters = new Dictionary<string, System.Func<object>>();

        Update();
    }

    public TransString AddParam(string key, System.Func<object> value)
    {
        // Unlike the other overloads, this one raises no update events. Keys must be unique:
        // adding the same key twice throws.
        paramGetters.Add(key, value);
        return this;
    }

    public TransString AddParam<T>(string key, T value)
    {
        paramGetters.Add(key, () => value.ToString());
        Update();

        return this;
    }

    public TransString AddParam<T>(string key, Updatable<T> value)
    {
        value.OnUpdateValue += Update;
        paramGetters.Add(key, () => value.ToString());
        Update();

        return this;
    }

    private void Update()
    {
        if (OnUpdateValue != null)
            OnUpdateValue();

        if (OnUpdate != null)
            OnUpdate(GetText());
    }

    public string GetText()
    {
        string text = form;
        if (type == Type.Id)
            text = Translator.GetText(formId);

        if (paramGetters == null)
            return text;
        foreach (var key in paramGetters.Keys)
        {
            var valueGetter = paramGetters[key];

            // Each {key} is replaced by its getter's current value, so form "Lv {lv}" with
            // AddParam("lv", 3) gives "Lv 3".
            text = text.Replace(string.Format("{{{0}}}", key), valueGetter().ToString());
        }

        return text;
    }

    public static implicit operator string(TransString ts)
    {
        return ts.GetText();
    }

    public override string ToString()
    {
        return GetText();
    }
}
