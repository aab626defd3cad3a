using UnityEngine;

public class StaticPrefab<T> : StaticPrefab where T : StaticPrefab
{
    public static T instance
    {
        get; private set;
    }
    public StaticPrefab()
    {
        // Instance is set in the constructor, so the last created object becomes the instance.
        instance = this as T;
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
