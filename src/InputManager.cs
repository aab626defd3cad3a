using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-scene back-button handlers: the back button (Escape) takes the last one added off the list
/// and runs it.
/// </summary>
public class InputManager : AdvStaticComponent<InputManager>
{
    private readonly List<Action> backButtonEvents = new List<Action>();

    /// <summary>
    /// A handler already on the list moves to the end.
    /// </summary>
    public static void AddBackButtonEvent(Action action)
    {
        instance.backButtonEvents.Remove(action);
        instance.backButtonEvents.Add(action);
    }

    /// <summary>
    /// Does nothing when the handler is not on the list, and makes no manager to remove it from.
    /// </summary>
    public static void TryRemoveBackButtonEvent(Action action)
    {
        if (instance_ != null)
            instance_.backButtonEvents.Remove(action);
    }

    private void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape) || backButtonEvents.Count == 0)
            return;
        var action = backButtonEvents[backButtonEvents.Count - 1];
        backButtonEvents.RemoveAt(backButtonEvents.Count - 1);
        action();
    }
}
