/*
 * Turns a held pointer into timed events. PointerDown and PointerUp listeners on the required
 * EventTrigger set a pressed flag and record the press time. Update polls every frame. After
 * longClickTime seconds of holding it fires the once events, then the each events every
 * eachInterval seconds.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Sirenix.OdinInspector;

[RequireComponent(typeof(EventTrigger))]
public class LongClick : MonoBehaviour {
    public event Action OnLongClickOnce, OnLongClickEach;

    [SuffixLabel("/sec")]
    [SerializeField]
    private float longClickTime = 1f;

    [SuffixLabel("/sec")]
    [SerializeField]
    private float eachInterval = 0.1f;

    [SerializeField]
    private UnityEvent onLongClickOnce, onLongClickEach;

    private EventTrigger eventTrigger;
    private bool isPressed;
    private bool callEvent;
    
    private float eachTime;
    private float clickTime;
    private void Start() {
        eventTrigger = GetComponent<EventTrigger>();
        eventTrigger.AddListener(EventTriggerType.PointerDown, _ => {
            isPressed = true;
            callEvent = false;

            eachTime = Time.time;
            clickTime = Time.time;
        });

        eventTrigger.AddListener(EventTriggerType.PointerUp, _ => {
            isPressed = false;
        });
    }

    private void Update()
    {
        if(isPressed == false)
            return;

        if(Time.time < clickTime + longClickTime)
            return;

        // callEvent is reset only on PointerDown, so the once events fire a single time per press.
        if(callEvent == false)
        {
            onLongClickOnce?.Invoke();
            OnLongClickOnce?.Invoke();

            eachTime = Time.time;
            callEvent = true;
        }
        

        if(eachTime + eachInterval < Time.time)
        {
            // eachTime moves forward by exactly eachInterval rather than jumping to now, so the
            // events keep a fixed step. With longClickTime 1 and a press at 0, the once events
            // fire at about 1 and the first each event fires after 1.1. This fires at most one
            // event per frame, and a slow frame is caught up over later frames.
            eachTime += eachInterval;
            onLongClickEach?.Invoke();
            OnLongClickEach?.Invoke();
        }
    }
}
