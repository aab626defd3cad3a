/*
 * TimeChecker counts down to a wall-clock deadline, and TimeCheckerUI shows what remains.
 * CheckStart sets the deadline and polls it at the end of each frame; once the deadline passes, it
 * calls the time-over callback and then Stop. Stop zeroes the remaining time, ends polling and
 * raises OnStop. Float creates a display bound to a checker, which rewrites its text every frame
 * and hides itself on OnStop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class TimeChecker : MonoBehaviour
{
    public event Action OnStop;
    private Action OnTimeOver;
    private DateTime endTime;
    public TimeSpan remainingTime { get => endTime - DateTime.Now; }
    
    public void CheckStart(int timeLimit, Action OnTimeOver)
    {
        this.OnTimeOver = OnTimeOver;
        // The deadline uses DateTime.Now, so the limit runs on real time regardless of Unity's
        // time scale; with a limit of 90, remainingTime reads 1 minute 30 seconds at the start.
        endTime = DateTime.Now + TimeSpan.FromSeconds(timeLimit);
        StartCoroutine(Checking());

    }
    private IEnumerator Checking()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if(endTime < DateTime.Now)
            {
                OnTimeOver?.Invoke();
                Stop();
                break;
            }
        }
    }

    public void Stop()
    {
        endTime = DateTime.Now;
        StopAllCoroutines();
        OnStop?.Invoke();
    }

}

public class TimeCheckerUI : MonoBehaviour
{
    [SerializeField]
    private Text text;
    private TimeChecker checker;
    [SerializeField]
    private string form = "{0:00} : {1:00}";

    public static TimeCheckerUI Float(TimeChecker checker)
    {
        var prefab = Resources.Load<TimeCheckerUI>("TimeCheckerUI");
        var instance = Instantiate(prefab);
        instance._Float(checker);
        return instance;
    }
    private void _Float(TimeChecker checker)
    {
        if(this.checker != null)
        {
            this.checker.OnStop -= Stop;
        }
        this.checker = checker;
        gameObject.SetActive(true);
        StartCoroutine(Updating());
        checker.OnStop += Stop;
    }
    private void Stop()
    {
        // Deactivating the object also ends the Updating coroutine.
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if(checker != null)
        {
            checker.OnStop -= Stop;
        }
    }

    private IEnumerator Updating()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            text.text = string.Format(form, checker.remainingTime.Minutes, checker.remainingTime.Seconds);
        }
    }
}
