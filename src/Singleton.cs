public abstract class Singleton<T> where T : Singleton<T>, new()
{
    /// <summary>
    /// Each closed type T keeps its own instance_.
    /// </summary>
    protected static T instance_;
    protected Singleton()
    { }

    protected virtual void Initialize()
    { }

    /// <summary>
    /// 해당 클래스가 인스턴싱 된 적이 없다면 생성하고 반환합니다.
    /// </summary>
    public static T instance
    {
        get
        {
            CheckInstance();
            return instance_;
        }
    }

    /// <summary>
    /// 인스턴싱 체크
    /// if instance == null then new classInstance;
    /// </summary>
    protected static void CheckInstance()
    {
        // The instance getter comes here too, so a new object always runs Initialize.
        if (instance_ == null)
        {
            instance_ = new T();
            instance_.Initialize();
        }
    }
}
