/*
 * A portal that fires after a champion stays inside its trigger for guagingTime. Entry plays the
 * sound and starts a coroutine that fills the slider. Leaving stops every running fill and hides
 * the slider. When a fill completes, the slider is reset and OnEvent receives the champion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Portal : MonoBehaviour
{
    public event Action<Champion> OnEvent;
    [SerializeField]
    private float guagingTime;
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private AudioClip sound;

    protected virtual void Awake()
    {
        StopGuage();
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Champion") return;

        AudioManager.PlaySound(sound);
        // The search goes up the parents, because the tagged collider may sit on a child of the
        // Champion.
        var champion = collision.GetComponentInParent<Champion>();

        if (champion == null)
        {
            throw new Exception("Why champion is Null??");
        }
        StartGuage(champion);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag != "Champion") return;
        StopGuage();
    }

    IEnumerator Guaging(Champion champion)
    {
        // With guagingTime 2 starting at time 10, the slider reads 0.5 at 11 and 1 at 12, where
        // the loop ends.
        float srcTime = Time.time;
        float dstTime = Time.time + guagingTime;
        while (true)
        {
            float curTime = Time.time;
            float cur = Mathf.InverseLerp(srcTime, dstTime, curTime);
            slider.value = cur;
            // This ends the loop once guagingTime has passed; a time of 0 finishes on the first
            // frame.
            if (dstTime <= curTime)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        // The slider is reset and hidden before subscribers run, so a handler that moves the
        // champion starts from a cleared gauge.
        StopGuage();
        OnEvent?.Invoke(champion);
    }
    void StartGuage(Champion champion)
    {
        slider.gameObject.SetActive(true);
        StartCoroutine(Guaging(champion));
    }
    void StopGuage()
    {
        // This stops every coroutine on this component, including fills started by earlier
        // entries.
        StopAllCoroutines();
        slider.value = 0;
        slider.gameObject.SetActive(false);
    }
}
