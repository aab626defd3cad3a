using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// A table loaded from Resources/{type name} on first use; Initialize runs after each load.
/// </summary>
public abstract class SingletonScriptableObject<T> : SerializedScriptableObject where T : SingletonScriptableObject<T>
{
    private static T instance_;

    protected static T instance
    {
        get
        {
            if (instance_ == null)
                ForceLoad();
            return instance_;
        }
    }

    public static void ForceLoad()
    {
        instance_ = Resources.Load<T>(typeof(T).Name);
        instance_.Initialize();
    }

    protected virtual void Initialize()
    { }

    protected virtual void Update()
    { }
}
