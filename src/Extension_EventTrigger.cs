/*
 * Adds a callback to an EventTrigger for one event type by creating a new entry that casts the
 * event data to PointerEventData before calling the listener.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[HelpURL("https://answers.unity.com/questions/854251/how-do-you-add-an-ui-eventtrigger-by-script.html")]
public static class Extension_EventTrigger
{
    public static void AddListener(this EventTrigger trigger, EventTriggerType eventType, System.Action<PointerEventData> listener)
    {
        EventTrigger.Entry pointerDown = new EventTrigger.Entry();
        pointerDown.eventID = eventType;
        pointerDown.callback.AddListener((data) => listener((PointerEventData)data));
        // Each call appends a separate entry, even for an event type already present.
        trigger.triggers.Add(pointerDown);
    }
}
