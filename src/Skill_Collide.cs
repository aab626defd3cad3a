/*
 * Deals contact damage to matching bodies that stay inside this trigger, hitting each one at most
 * once per hitInterval and optionally knocking it back. The next allowed hit time for each target
 * is kept in hitableTime.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Collide : Skill
{
    [Header("Collide")]
    [SerializeField] float hitInterval;
    [SerializeField] bool useKnockBack;
    [ShowIf("useKnockBack", true)]
    [SerializeField] Vector2 force;

    /// <summary>
    /// Maps each target to the earliest Time.time at which it may be hit again. Entries are never
    /// removed.
    /// </summary>
    private Dictionary<IHitableObject, float> hitableTime;
    private HashSet<IHitableObject> targets;

    protected override void Awake()
    {
        base.Awake();
        targets = new HashSet<IHitableObject>();
        hitableTime = new Dictionary<IHitableObject, float>();
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        throw new System.NotImplementedException();
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        if (useKnockBack)
        {
            attack.OnHit += KnockBack;
        }

        target.Hited(attack);
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (!HitableBody.CanHit(collision.tag, targetTags))
            return;

        var hitable = collision.GetComponent<HitableBody>().owner;

        // On first contact the target is hit at once. For example, with hitInterval 0.5 and entry
        // at time 10, the next hit is allowed only after 10.5.
        if (!hitableTime.ContainsKey(hitable))
        {
            this.Attack(hitable);
            hitableTime.Add(hitable, Time.time + hitInterval);
        }

        // Right after a first hit, this check fails whenever hitInterval is positive, so a target
        // is not hit twice in the same frame.
        if (hitableTime[hitable] < Time.time)
        {
            this.Attack(hitable);
            hitableTime[hitable] = Time.time + hitInterval;
        }
    }

    /// <summary>
    /// The cast means only Character targets can be knocked back.
    /// </summary>
    void KnockBack(IHitableObject target)
    {
        ((Character)target).KnockBack(force);
    }

    void Attack(IHitableObject target)
    {
        Active(owner, default, target);
    }
}
