/*
 * Lets a possibly null Action be invoked directly; null simply does nothing.
 */
using System;

public static class Extension_Action
{
    public static void NotNullInvoke(this Action action) => action?.Invoke();
}
