/*
 * After a cast animation, fires shootCount shots whose aim points step along the line from src
 * toward dst, spread evenly over the during time. Each shot's speed is the shooter's original
 * speed scaled by the distance to its aim point, and the original speed is restored after the last
 * shot. The skill's delay is castingTime plus during.
 */
using System.Collections;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Baron_C : Skill
{
    [Header("Shoot")]
    [SerializeField] Shooter shooter;
    [SerializeField] Transform shooterFront;
    [SerializeField] int shootCount;
    [SerializeField] Transform src;
    [SerializeField] Transform dst;
    [OnValueChanged("UpdateDelay")]
    [SerializeField] float during;

    [Header("Time")]
    [OnValueChanged("UpdateDelay")]
    [SerializeField] float castingTime;

    [SerializeField] Animator animator;
    [SerializeField] AudioClip fireSound;

    const float PI = 3.14f;

    protected override void Awake()
    {
        base.Awake();
        UpdateDelay();
    }

    void UpdateDelay()
    {
        status.delay = castingTime + during;
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        StartCoroutine(Activing(attack, targetTags));
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }

    IEnumerator Activing(Attack attack, TargetTags targetTags)
    {
        animator.SetTrigger("Cast");
        yield return new WaitForSeconds(castingTime);
        animator.SetTrigger("Skill");

        activing.Add(this);

        // For example, during 2 and shootCount 4 give 0.5 seconds between shots. A shootCount of 0
        // makes this infinity, but the loop then never runs.
        var interval = during / shootCount;

        var originSpeed = shooter.shootingSpeed;

        for (var i = 0; i < shootCount; ++i)
        {
            // For 4 shots, t takes the values 0, 0.25, 0.5 and 0.75, so dst itself is never aimed
            // at.
            var t = i / (float)shootCount;
            var pos = Vector3.Lerp(src.position, dst.position, t);

            // Farther aim points give faster shots: a point 2 units away doubles the original
            // speed.
            var speed = (shooter.transform.position - pos).magnitude;

            shooterFront.transform.position = pos;
            shooter.shootingSpeed = originSpeed * speed;
            shooter.Shoot(attack, targetTags);

            yield return new WaitForSeconds(interval);
        }

        // The original speed is restored only when the loop runs to its end.
        shooter.shootingSpeed = originSpeed;
        animator.SetTrigger("Stop");
        activing.Remove(this);
    }

    void OnDrawGizmosSelected()
    {
        for (var i = 0; i < shootCount; ++i)
        {
            var t = i / (float)shootCount;
            var pos = Vector3.Lerp(src.position, dst.position, t);
            Gizmos.DrawLine(shooter.transform.position, pos);
        }
    }
}
