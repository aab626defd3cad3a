/*
 * Combines time scale requests into Time.timeScale. Every frame, Update drops expired requests and
 * multiplies the remaining factors, or resets to 1 when none are left. Requests either expire
 * after a delay in unscaled time or stay until their sender removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TimeManager : AdvStaticComponent<TimeManager>
{
    /// <summary>
    /// The key is the sender or a random float; the value holds the factor and the unscaled time at
    /// which it ends.
    /// </summary>
    Dictionary<object, Tuple<float, float>> timeScales = new Dictionary<object, Tuple<float, float>>();

    public static void Clear()
    {
        instance.timeScales.Clear();
    }
        
    void Update()
    {
        foreach (var key in timeScales.Keys.ToList())
        {
            float toTime = timeScales[key].Item2;
                
            // Using unscaled time keeps expiry from slowing down under the scale it applies.
            if (toTime < Time.unscaledTime)
            {
                timeScales.Remove(key);
            }
        }
            
        if (timeScales.Count == 0)
        {
            Time.timeScale= 1;
            return;
        }
            
        {
            float timeScale = 1;
            foreach (var request in timeScales.Values)
            {
                // Factors multiply, so 0.5 and 0.2 give 0.1.
                timeScale *= request.Item1;
            }
            Time.timeScale = timeScale;
                
        }
    }

    public static void AddTimeScale(float timeScale, float removeAfter)
    {
        instance._AddTimeScale(timeScale, removeAfter);
    }
    void _AddTimeScale(float timeScale, float removeAfter)
    {
        timeScales.Add(UnityEngine.Random.Range(0, 1f), new Tuple<float, float>(timeScale, Time.unscaledTime + removeAfter));
    }
    public static void AddTimeScale(float timeScale, object sender)
    {
        instance._AddTimeScale(timeScale, sender);
    }
    void _AddTimeScale(float timeScale, object sender)
    {
        // A sender holds at most one request, and a new one replaces the old.
        if (timeScales.ContainsKey(sender))
        {
            timeScales.Remove(sender);
        }

        timeScales.Add(sender, new Tuple<float, float>(timeScale, float.MaxValue));
    }

    public static void RemoveTimeScale(object sender)
    {
        instance._RemoveTimeScale(sender);
    }
    void _RemoveTimeScale(object sender)
    {
        if (timeScales.ContainsKey(sender))
        {
            timeScales.Remove(sender);
        }
    }

    void OnDestroy()
    {
        Time.timeScale = 1;
    }
}
