/// <summary>
/// A StaticComponent kept across scenes and initialized once per run; a second object is destroyed.
/// </summary>
public abstract class SingletonComponent<T> : StaticComponent<T> where T : SingletonComponent<T>
{
    protected override void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        base.Awake();
    }
}
