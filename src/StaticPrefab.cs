using UnityEngine;

public abstract class StaticPrefab<T> : MonoBehaviour where T : StaticPrefab<T>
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
        if(isInitialized == false)
        {
            Initialize();
            isInitialized = true;
        }
    }
}
