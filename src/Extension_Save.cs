using System;
using System.Collections.Generic;

public static class Extension_Save
{
    /// <summary>
    /// Stores the data under its identifier, replacing a value already there.
    /// </summary>
    public static void AddISave(this JSONObject json, ISave save)
        => json[save.GetIdentifier()] = save.ToSaveData();

    /// <summary>
    /// Loads the data from its identifier in parent; a missing key leaves it as it is.
    /// </summary>
    public static void Assigned(this ISave save, JSONObject parent)
    {
        if (parent.HasField(save.GetIdentifier()))
            save.FromSaveData(parent[save.GetIdentifier()]);
    }

    /// <summary>
    /// An object keyed by each element's identifier.
    /// </summary>
    public static JSONObject ToSaveData<T>(this IEnumerable<T> saves) where T : ISave
    {
        var json = new JSONObject();
        foreach (var save in saves)
            json.AddISave(save);
        return json;
    }

    public static JSONObject ToSaveData<TKey, T>(this IDictionary<TKey, T> saves) where T : ISave
        => saves.Values.ToSaveData();

    /// <summary>
    /// Each element takes its data from json; elements missing there keep their state.
    /// </summary>
    public static void RecoveryFromSaveData<T>(this IEnumerable<T> saves, JSONObject json) where T : ISave
    {
        foreach (var save in saves)
            save.Assigned(json);
    }

    public static void RecoveryFromSaveData<TKey, T>(this IDictionary<TKey, T> saves, JSONObject json) where T : ISave
        => saves.Values.RecoveryFromSaveData(json);

    public static JSONObject ToSaveData(this TimeSpan span) => new JSONObject(span.Ticks);

    /// <summary>
    /// By ref, so the TimeSpan variable it is called on takes the loaded value.
    /// </summary>
    public static void FromSaveData(ref this TimeSpan span, JSONObject json) => span = new TimeSpan(json.lng);
}
