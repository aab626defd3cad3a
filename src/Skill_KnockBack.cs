/*
 * Runs a box area hit and knocks each character it hits back by the fixed force vector.
 */
using UnityEngine;

public class Skill_KnockBack : Skill
{
	[SerializeField]
	private Vector2 force;
	[SerializeField]
	private Skill_AreaHit_Box area;

	protected override void Active(Attack attack, TargetTags targetTags)
	{
		attack.OnHit += (target) => ((Character)target).KnockBack(force);

		area.Active(attack, targetTags);
	}

    protected override void Active(Attack attack, IHitableObject target)
    {
    }
}
