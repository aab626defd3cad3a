/*
 * Fires one bullet from a shooter and keeps it in shootedBullet for subclasses. The targeted
 * overload aims at the target's position, and skins are passed on to the shooter.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Shoot : Skill
{
	[Header("Skill_Shoot")]
	[SerializeField]
	private Shooter shooter;

	protected Bullet shootedBullet;

    public override bool SetSkin(string skinName)
    {
        if(!base.SetSkin(skinName))
            return false;

        shooter.SetSkin(skinName);
        return true;
    }

    protected override void Active(Attack attack, TargetTags targetTags)
	{
		shootedBullet = shooter.Shoot(attack, targetTags);
	}

    protected override void Active(Attack attack, IHitableObject target)
    {
        shootedBullet = shooter.Shoot(attack, targetTags, target.GetPosition());
    }
}
