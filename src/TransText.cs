using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the translation of id in the Text beside it, with each {key} replaced by its param.
/// </summary>
[RequireComponent(typeof(Text))]
public class TransText : MonoBehaviour
{
    [SerializeField]
    private string id;

    private readonly Dictionary<string, Func<object>> paramGetters = new Dictionary<string, Func<object>>();

    public void SetId(string id)
    {
        this.id = id;
        ForceUpdate();
    }

    /// <summary>
    /// The getter is read on each refresh, not now. A repeated key replaces the earlier param.
    /// </summary>
    public TransText AddParam(string key, Func<object> getter)
    {
        paramGetters[key] = getter;
        return this;
    }

    public TransText AddParam<T>(string key, T value)
    {
        paramGetters[key] = () => value;
        ForceUpdate();
        return this;
    }

    /// <summary>
    /// The text follows every change of the value.
    /// </summary>
    public TransText AddParam<T>(string key, Updatable<T> value)
    {
        value.OnUpdateValue += ForceUpdate;
        paramGetters[key] = () => value;
        ForceUpdate();
        return this;
    }

    public void ForceUpdate()
    {
        // A destroyed text may still follow an Updatable that outlives it.
        if (this == null || string.IsNullOrEmpty(id))
            return;
        var text = Translator.GetText(id);
        foreach (var param in paramGetters)
            text = text.Replace("{" + param.Key + "}", param.Value().ToString());
        GetComponent<Text>().text = text;
    }

    private void OnEnable() => ForceUpdate();
}
