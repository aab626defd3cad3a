/*
 * During skill A this monster turns on a contact collider and multiplies its speed by
 * `attackSpeed`. When the skill ends, the collider goes off and the base speed returns. Death and
 * resurrection also switch the collider off.
 */
using UnityEngine;

public class MiniRaptor : Monster
{
    [SerializeField]
    Skill_Collide collide;

    [SerializeField]
    float attackSpeed = 1.2f;

    public override bool SkillA(Skill.Option option, IHitableObject target = null)
    {
        // The handlers are attached to the caller's option before activation, so they run only
        // through that option's callbacks.
        option.OnActive += StartA;
        option.OnEnd += EndA;

        if (!skillA.Active(this, option)) return false;

        return true;
    }

    protected override void Awake()
    {
        base.Awake();

        OnDead += () => collide.gameObject.SetActive(false);
    }

    public override void Resurrection()
    {
        base.Resurrection();
        // The contact collider stays off until skill A starts, as it does while walking.
        collide.gameObject.SetActive(false);
    }

    public override bool Dead()
    {
        if (!base.Dead()) return false;

        collide.gameObject.SetActive(false);
        return true;
    }

    void EndA()
    {
        collide.gameObject.SetActive(false);
        SetSpeed(status.speed);
    }

    void StartA()
    {
        collide.gameObject.SetActive(true);
        // For example, a status speed of 4 with `attackSpeed` 1.2 gives 4.8 while attacking.
        SetSpeed(status.speed * attackSpeed);
    }
}
