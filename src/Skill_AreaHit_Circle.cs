/*
 * Applies one attack to every hitable body inside a circle of radius range around this object,
 * either once or as repeated pulses on a timer. Both paths do the same three steps: cast a circle
 * that does not move, filter each collider's tag against the target tags, and pass the attack to
 * the owner of that collider's HitableBody.
 */
using System.Collections;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_AreaHit_Circle : SerializedMonoBehaviour, IAreaHit
{
    [SerializeField] float m_range;

    #region [Properties]
    public float range { get => m_range; }
    #endregion

    public void ActiveMulti(Attack attack, TargetTags targetTags, int count, float interval)
    {
        StartCoroutine(_ActiveMulti(attack, targetTags, count, interval));
    }

    /// <summary>
    /// The center is captured once, before the loop, so later pulses hit around the starting point
    /// even if the object moves. A count of zero or less hits nothing. With count 3 and interval
    /// 0.5, pulses land at 0, 0.5 and 1.0 seconds, and the coroutine ends after one more 0.5 second
    /// wait.
    /// </summary>
    IEnumerator _ActiveMulti(Attack attack, TargetTags targetTags, int count, float interval)
    {
        var pos = transform.position;
        for (var i = 0; i < count; ++i)
        {
            // With a zero direction the circle does not sweep, so the cast only returns colliders
            // overlapping the circle at pos.
            foreach (var hit in Physics2D.CircleCastAll(pos, range, Vector2.zero, 1, Attack.HitableLayerMask))
            {
                if (!HitableBody.CanHit(hit.collider.tag, targetTags))
                    continue;
                // An owner with two matching colliders receives the attack once for each collider.
                var hitable = hit.collider.GetComponent<HitableBody>().owner;
                hitable.Hited(attack);
            }
            yield return new WaitForSeconds(interval);
        }
    }

    public void Active(Attack attack, TargetTags targetTags)
    {
        foreach (var hit in Physics2D.CircleCastAll(transform.position, range, Vector2.zero, 1, Attack.HitableLayerMask))
        {
            if (!HitableBody.CanHit(hit.collider.tag, targetTags))
                continue;
            var hitable = hit.collider.GetComponent<HitableBody>().owner;
            hitable.Hited(attack);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, range);
    }

}
