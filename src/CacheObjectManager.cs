using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One object per name for the current scene, made from the prefab at Resources/{name}.
/// </summary>
public static class CacheObjectManager
{
    private static readonly Dictionary<string, Component> cache = new Dictionary<string, Component>();

    /// <summary>
    /// The cached object of this name, loaded first if there is none or it was destroyed.
    /// </summary>
    public static T GetAsStatic<T>(string name) where T : Component
    {
        Component cached;
        if (cache.TryGetValue(name, out cached) && cached != null)
            return (T)cached;
        return LoadAsStatic<T>(name);
    }

    /// <summary>
    /// Makes a new object from the prefab, caches it under the name and initializes it.
    /// </summary>
    public static T LoadAsStatic<T>(string name) where T : Component
    {
        var obj = Object.Instantiate(Resources.Load<T>(name));
        cache[name] = obj;
        (obj as Initializable)?.Initialize();
        return obj;
    }
}
