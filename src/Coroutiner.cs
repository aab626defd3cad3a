/*
 * Static entry points that start or stop coroutines on the shared instance from
 * AdvStaticComponent, so code without its own MonoBehaviour can run coroutines.
 */
using UnityEngine;

public class Coroutiner : AdvStaticComponent<Coroutiner>
{
    public static void Start(System.Collections.IEnumerator coroutine)
    {
        instance.StartCoroutine(coroutine);
    }

    /// <summary>
    /// Behaves exactly like Start.
    /// </summary>
    public static void Start_Auto(System.Collections.IEnumerator coroutine)
    { 
        instance.StartCoroutine(coroutine);
    }

    /// <summary>
    /// Stops only the coroutine built from the same enumerator object that was passed to Start.
    /// </summary>
    public static void Stop(System.Collections.IEnumerator coroutine)
    {
        instance.StopCoroutine(coroutine);
    }

    public static void StopAll()
    {
        instance.StopAllCoroutines();
    }
}
