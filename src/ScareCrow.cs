/*
 * A stationary target: resetting it in the editor makes its body static and adds a
 * ScareCrowAnimator child, Awake applies crowStatus, and on death it deactivates its GameObject.
 */
using UnityEngine;

public class ScareCrow : Character
{
    [Header("ScareCrow")]
    [SerializeField]
    private Status crowStatus;

    private void Reset()
    {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        if (GetComponentInChildren<ScareCrowAnimator>() == null)
        {
            new GameObject("Animator").AddComponent<ScareCrowAnimator>().transform.SetParent(transform);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        animator = GetComponentInChildren<ScareCrowAnimator>();
        InitStatus(crowStatus);
    }
    public override bool Dead()
    {
        if (!base.Dead())
            return false;
        gameObject.SetActive(false);
        return true;
    }

}
