/*
 * Trigger-based detector that keeps the set of characters whose collider tags match `targetTags`,
 * and recomputes the nearest one each frame. Entering adds a character and subscribes to its
 * death. Leaving or dying removes it and unsubscribes. `OnDetectIn` and `OnUpdateTargets` fire on
 * every matching enter, even for a character already held. `OnDetectOut` fires only when a held
 * character is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class Sight : SerializedMonoBehaviour
{
    [ShowInInspector, ReadOnly]
    public HashSet<Character> targets
    {
        get;
        private set;
    }

    public Character nearest
    {
        get;
        private set;
    }

    public bool hasTarget => nearest != null;

    public event Action OnUpdateTargets;
    public event Action<Character> OnDetectIn;
    public event Action<Character> OnDetectOut;

    [EnumToggleButtons]
    [SerializeField]
    TargetTags targetTags;

    void Awake()
    {
        targets = new HashSet<Character>();
    }

    /// <summary>
    /// `Reset` runs in the editor when the component is added or reset, putting the object on the
    /// "Attack" layer.
    /// </summary>
    void Reset()
    {
        gameObject.layer = LayerMask.NameToLayer("Attack");
    }

    void Update()
    {
        // With no targets, `nearest` is cleared, so `hasTarget` becomes false.
        if (targets.Count == 0)
        {
            nearest = null;
            return;
        }

        // Sorts by squared distance every frame. The first element is the closest.
        var orderedTargets = targets
            .OrderBy(t => (transform.position - t.transform.position).sqrMagnitude);

        nearest = orderedTargets.First();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        var tag = HitableBody.TagToEnum(collision.tag);

        if ((tag & targetTags) == 0) return;

        var target = collision.GetComponentInParent<Character>();

        // A HashSet ignores duplicates when several colliders of one character enter, and the
        // character is watched once. Dead characters are removed even if they never leave the
        // trigger.
        if (targets.Add(target))
            target.OnDeadSelf += RemoveTarget;

        OnUpdateTargets?.Invoke();
        OnDetectIn?.Invoke(target);
    }

    void RemoveTarget(Character target)
    {
        // The guard makes removal repeatable without effect, for example an exit after the
        // character already died.
        if (!targets.Contains(target)) return;

        // Events fire before removal, so handlers still find the character in `targets`.
        OnUpdateTargets?.Invoke();
        OnDetectOut?.Invoke(target);

        target.OnDeadSelf -= RemoveTarget;
        targets.Remove(target);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        var tag = HitableBody.TagToEnum(collision.tag);

        if ((tag & targetTags) == 0) return;

        var target = collision.GetComponentInParent<Character>();

        RemoveTarget(target);
    }
}
