using UnityEngine;

public abstract class StaticPrefab<T> : StaticPrefab where T : StaticPrefab<T>
{
    private static T instance_;
    private bool isInitialized;
    public static T instance
    {
        get
        {
            if(instance_ != null)
                return instance_;

            // Lookup order is cached, then scene, then Resources at "Prefabs/" plus the type name,
            // e.g. Prefabs/Hud for Hud.
            instance_ = FindObjectOfType<T>();
            if (instance_ == null)
            {
                instance_ = Instantiate(Resources.Load<T>("Prefabs/" + typeof(T).Name));
            }

            // The flag keeps Initialize to one call, whichever of Awake or this getter gets there
            // first.
            if(instance_.isInitialized == false)
            {
                instance_.Initialize();
                instance_.isInitialized = true;
            }
            return instance_;
        }
    }


    protected virtual void Initialize()
    {}

    protected virtual void Awake()
    {
        // Instance is set when the object is created, so the last created object becomes the instance.
        instance_ = this as T;
        if(isInitialized == false)
        {
            Initialize();
            isInitialized = true;
        }
    }
}
public class StaticPrefab : MonoBehaviour
{
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }
}
