/*
 * Rains shots at random points inside a box around this transform. Shooting starts shootCount
 * separate Shooting_Each coroutines shootInterval apart, then ends the skill. Each coroutine plays
 * a cast effect at its point, waits shootDelay, moves the shared shooter there and fires, then
 * plays the shoot effect.
 */
using System.Collections;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Red_Meteor : Skill
{
	[SerializeField]
	private Bounds area;
	[SerializeField]
	private Shooter shooter;
	[SerializeField]
	private float spellRotation;
	[ValueDropdown("GetEffectNames")]
	[SerializeField]
	private string castEffectName;
	[ValueDropdown("GetEffectNames")]
	[SerializeField]
	private string shootEffectName;
	[SerializeField]
	private float shootDelay = 0.2f;
	[SerializeField]
	private float shootInterval = 0.3f;
	[SerializeField]
	private int shootCount = 20;

	protected override void Active(Attack attack, TargetTags targetTags)
	{
		StartCoroutine(Shooting(attack, targetTags));
	}
	
	private IEnumerator Shooting(Attack attack, TargetTags targetTags)
	{
		for (int i = 0; i < shootCount; i++)
		{
			StartCoroutine(Shooting_Each(attack, targetTags));
			yield return new WaitForSeconds(shootInterval);
		}

		// With the defaults, 20 shots start 0.3 s apart and ForceEnd comes at about 6 s.
		ForceEnd();
	}
	private IEnumerator Shooting_Each(Attack attack, TargetTags targetTags)
	{
		var randPosition = transform.position + Extension_Vector.Random(area);
		shooter.transform.position = randPosition;

		EffectAnimator.Play(castEffectName, randPosition, Quaternion.Euler(0, 0, spellRotation));

		yield return new WaitForSeconds(shootDelay);

		// Other coroutines may have moved the shared shooter during the wait, so it is set back
		// just before firing.
		shooter.transform.position = randPosition;
		shooter.Shoot(attack, targetTags);

		EffectAnimator.Play(shootEffectName, randPosition, Quaternion.Euler(0, 0, spellRotation));
	}
	private void OnDrawGizmosSelected()
	{
		Gizmos.DrawWireCube(transform.position + area.center, area.size);
	}
    protected override void Active(Attack attack, IHitableObject target)
    {
    }
}
