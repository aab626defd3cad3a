/*
 * A pooled spell visual. Spawning activates it and fires the "cast" animator trigger; Stop fires
 * "launch". Shoot passes the attack to the Shooter, and Disable only deactivates the object.
 */
using UnityEngine;

public class Spell_DR_A : PoolableObject
{
    [SerializeField] private Animator animator;

    [SerializeField] private Shooter shooter;
    /// <summary>
    /// Runs the base spawn first, then Cast, so each reuse restarts the cast animation.
    /// </summary>
    public override void OnSpawn()
    {
        base.OnSpawn();

        Cast();
    }

    public void Cast()
    {
        gameObject.SetActive(true);
        animator.SetTrigger("cast");
    }

    public void Stop()
    {
        animator.SetTrigger("launch");
    }

    public Bullet Shoot(Attack attack, TargetTags targetTags)
    {
        return shooter.Shoot(attack, targetTags);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
