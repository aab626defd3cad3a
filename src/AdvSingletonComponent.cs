/// <summary>
/// An AdvStaticComponent kept across scenes; a second object of the type is destroyed.
/// </summary>
public abstract class AdvSingletonComponent<T> : AdvStaticComponent<T> where T : AdvSingletonComponent<T>
{
    protected override void Register()
    {
        if (instance_ != null && instance_ != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        base.Register();
    }
}
