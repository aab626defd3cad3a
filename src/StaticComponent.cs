using Sirenix.OdinInspector;

/// <summary>
/// Registered by the scene's object in Awake, newest first; null while no such object has woken.
/// </summary>
public abstract class StaticComponent<T> : SerializedMonoBehaviour where T : StaticComponent<T>
{
    public static T instance { get; private set; }

    protected virtual void Initialize()
    { }

    protected virtual void Awake()
    {
        instance = (T)this;
        Initialize();
    }
}
