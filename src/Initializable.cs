/// <summary>
/// Set up once by CacheObjectManager when it first hands the object out.
/// </summary>
public interface Initializable
{
    void Initialize();
}
