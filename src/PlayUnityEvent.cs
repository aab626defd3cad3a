/*
 * Lets UI or other code trigger UnityEvents set in the inspector, either the single action or one
 * looked up by string key.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.Events;

public class PlayUnityEvent : SerializedMonoBehaviour
{
    [SerializeField]
    private UnityEvent action;

    [SerializeField]
    private Dictionary<string, UnityEvent> actions;

    public void PlayEvent() => action.Invoke();

    public void PlayEventAsId(string id) => actions.Get(id).Invoke();
}
