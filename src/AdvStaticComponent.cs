using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// A per-scene object made on demand: the live one, else one in the scene (inactive included), else
/// the prefab Resources/Prefabs/{type name}, else a new object. Initialize runs once, after instance
/// is set.
/// </summary>
public abstract class AdvStaticComponent<T> : SerializedMonoBehaviour where T : AdvStaticComponent<T>
{
    protected static T instance_;
    private bool isInitialized;

    public static T instance
    {
        get
        {
            if (instance_ == null)
            {
                var found = FindObjectOfType<T>(true);
                if (found == null)
                {
                    var prefab = Resources.Load<T>("Prefabs/" + typeof(T).Name);
                    found = prefab != null ? Instantiate(prefab) : new GameObject(typeof(T).Name).AddComponent<T>();
                }
                found.Register();
            }
            return instance_;
        }
    }

    public static T TryLoad() => instance;

    protected virtual void Initialize()
    { }

    protected virtual void Awake() => Register();

    /// <summary>
    /// The first live object stays the instance; a later one is left alone.
    /// </summary>
    protected virtual void Register()
    {
        if (instance_ != null && instance_ != this)
            return;
        instance_ = (T)this;
        if (isInitialized)
            return;
        isInitialized = true;
        Initialize();
    }
}
