/*
 * Shows a waiting overlay through the shared Loading instance. Each Wait overload activates the
 * object, sets the animator's "wait" flag and shows the description. Overloads that take a
 * predicate clear the flag once the predicate returns false. Overloads without one return the
 * instance so the caller can call Stop. Stop only clears the flag, and ActiveFalse hides the
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using DG.Tweening;

public class Loading : AdvStaticComponent<Loading>
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private Text text;

    public static void Wait(Func<bool> waiting)
    { Wait(string.Empty, waiting); }

    public static void Wait(string description, Func<bool> waiting)
    {
        AdvStaticComponent<Loading>.instance.Open(waiting);
        AdvStaticComponent<Loading>.instance.text.text = description;
    }

    public static Loading Wait()
    { return Wait(string.Empty); }

    public static Loading Wait(string description)
    {
        AdvStaticComponent<Loading>.instance.Open();
        AdvStaticComponent<Loading>.instance.text.text = description;
        return AdvStaticComponent<Loading>.instance;
    }

    [Button]
    private void Open()
    {
        gameObject.SetActive(true);
        animator.SetBool("wait", true);
    }


    [Button]
    public void Stop()
    {
        animator.SetBool("wait", false);
    }

    public void ActiveFalse()
    { gameObject.SetActive(false); }

    private void Open(Func<bool> waiting)
    {
        Open();
        // Open runs first because it activates the GameObject, and StartCoroutine can't start a
        // coroutine on an inactive object.
        StartCoroutine(Waiting(waiting));
    }

    IEnumerator Waiting(Func<bool> waiting)
    {
        yield return new WaitWhile(waiting);
        Stop();
    }



}
