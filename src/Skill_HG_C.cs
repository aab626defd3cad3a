/*
 * Fires every shooter together shootCount times, rotating the holder by angleSpeed after each
 * volley. Turns are clockwise when the owner faces right. An extra voidCooltime pause follows
 * every voidCycle volleys, and the skill ends with ForceEnd.
 */
using System.Collections;
using UnityEngine;

public class Skill_HG_C : Skill
{
    [SerializeField] Transform shooterHolder;
    [SerializeField] Shooter[] shooters;
    [SerializeField] float voidCooltime;

    [SerializeField] float angleSpeed;
    [SerializeField] int voidCycle;

    [SerializeField] int shootCount;
    [SerializeField] float shootInterval;

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        StartCoroutine(Shooting(attack, targetTags));
    }

    IEnumerator Shooting(Attack attack, TargetTags targetTags)
    {
        // The holder is reset first, so each cast starts from the same orientation.
        shooterHolder.transform.rotation = Quaternion.identity;


        var angle = angleSpeed;
        if (owner.facing == Character.Facing.Right)
        {
            angle = -angle;
        }

        for (var i = 0; i < shootCount; ++i)
        {
            foreach (var shooter in shooters)
            {
                shooter.Shoot(attack, targetTags);
            }

            shooterHolder.transform.Rotate(0, 0, angle);

            yield return new WaitForSeconds(shootInterval);

            // With voidCycle 3, the extra pause follows the volleys at i = 2, 5 and so on. A
            // voidCycle of 0 makes the modulo throw DivideByZeroException.
            if (i % voidCycle == voidCycle - 1)
            {
                yield return new WaitForSeconds(voidCooltime);
            }
        }

        ForceEnd();
    }
}
