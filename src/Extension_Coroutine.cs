/*
 * Turns an action into a coroutine that runs it after a delay measured in scaled game time.
 */
using System.Collections;
using UnityEngine;

public static class Extension_Coroutine
{
    public static IEnumerator After(this System.Action action, float after)
    {
        yield return new WaitForSeconds(after);
        action();
    }
}
