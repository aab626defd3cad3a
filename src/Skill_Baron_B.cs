/*
 * Fires fans of shots from one Shooter after a cast animation. Each round moves shooterFront to a
 * unit offset at each fan angle and shoots, then rotates the fan's starting angle for the next
 * round. The skill's delay equals the cast time plus all round intervals, and it is recomputed on
 * Awake and whenever those fields change in the inspector.
 */
using System.Collections;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Baron_B : Skill
{
    [Header("Shoot")]
    [SerializeField] Shooter shooter;
    [SerializeField] Transform shooterFront;
    [SerializeField] float srcAngle;
    [SerializeField] float angleInterval;
    [SerializeField] int angleCount;
    [SerializeField] int shootCount;
    [OnValueChanged("UpdateDelay")]
    [SerializeField] float interval;

    [Header("Time")]
    [OnValueChanged("UpdateDelay")]
    [SerializeField] float castingTime;

    [SerializeField] Animator animator;

    [SerializeField] float angleInterval2 = 15;

    /// <summary>
    /// Degrees are converted with this approximate pi, so 90 degrees becomes 1.57 radians, which is
    /// about 89.95 degrees.
    /// </summary>
    const float PI = 3.14f;

    protected override void Awake()
    {
        base.Awake();
        UpdateDelay();
    }

    void UpdateDelay()
    {
        // For example, castingTime 1, shootCount 4 and interval 0.5 give a delay of 3 seconds.
        status.delay = castingTime + shootCount * interval;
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

        // The skill is added to activing only after the cast wait, and it is removed once every
        // round has fired.
        activing.Add(this);

        // This local copy is rotated each round, which leaves the serialized start angle unchanged
        // for the gizmo and for the next cast.
        var srcAngle = this.srcAngle;

        for (var i = 0; i < shootCount; ++i)
        {
            var angle = srcAngle;

            for (var a = 0; a < angleCount; ++a)
            {
                // An angle of 0 gives the offset (1, 0). With angleInterval 30 and angleCount 3,
                // the shots go out at 0, 30 and 60 degrees.
                var x = Mathf.Cos(angle / 180 * PI);
                var y = Mathf.Sin(angle / 180 * PI);
                shooterFront.position = shooter.transform.position + new Vector3(x, y);
                shooter.Shoot(attack, targetTags);
                angle += angleInterval;
            }

            yield return new WaitForSeconds(interval);

            // With angleInterval2 at 15, successive rounds start at srcAngle, then 15 degrees
            // lower, then 30 degrees lower.
            srcAngle -= angleInterval2;
        }

        animator.SetTrigger("Stop");
        activing.Remove(this);
    }

    void OnDrawGizmosSelected()
    {
        var range = 3f;
        
        var angle = srcAngle;

        for (var a = 0; a < angleCount; ++a)
        {
            var x = range * Mathf.Cos(angle / 180 * PI);
            var y = range * Mathf.Sin(angle / 180 * PI);
            Gizmos.DrawLine(shooter.transform.position, shooter.transform.position + new Vector3(x, y));
            angle += angleInterval;
        }
    }

}
