/*
 * Monster that, in `Update`, flies straight at the champion every frame. It plays `detectSound`
 * when it first spots him and deactivates itself once skill A starts. Every hit on it deals
 * exactly 1 damage, whatever the attack.
 */
using DG.Tweening;
using UnityEngine;

public class Pix : Monster
{
    [SerializeField]
    AudioClip detectSound;

    public override bool SkillA(Skill.Option option, IHitableObject target = null)
    {
        if (!base.SkillA(option, target)) return false;

        gameObject.SetActive(false);

        return true;
    }

    public override bool Hited(Attack attack)
    {
        attack.damage = 1;
        return base.Hited(attack);
    }

    protected override void Update()
    {
        base.Update();

        if (isDead) return;

        var champion = Field.StageManager.champion;
        if (champion == null) return;

        var diff = champion.GetPosition() - GetPosition();

        // Detection uses horizontal distance only. Until the champion is spotted, the rest of
        // `Update` is skipped.
        if (target == null)
            if (Mathf.Abs(diff.x) < sightRange)
            {
                AudioManager.PlaySound(detectSound, 3);
                target = champion;
            }
            else
                return;

        // The target is dropped beyond the square root of 2 times `sightRange`. For example, with
        // sightRange 5 it is dropped beyond about 7.07 units.
        if (sightRange * sightRange * 2 < diff.sqrMagnitude)
        {
            target = null;
            Stop();
            return;
        }

        // A 180° Y rotation mirrors the monster to face left.
        transform.rotation = Quaternion.Euler(0, diff.x < 0 ? 180 : 0, 0);

        rb.velocity = diff.normalized * status.speed;

        if (InAttackRange(target))
            SkillA();
    }
}
