/*
 * After an optional cast animation, moves the owner horizontally for flyingTime, covering
 * flyingDistance at a constant rate. Only the targeted overload acts.
 */
using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;

public class Skill_Raptor : Skill
{
	[ShowInInspector, ReadOnly]
	private float flyingTime => status.delay - castingTime - 0.1f;
	[Header("Flying")]
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private bool useCast;
	[ShowIf("useCast", true)]
	[SerializeField]
	private float castingTime;
	[SerializeField]
	private float flyingDistance;

	[TabGroup("Sound", false, 0)]
	[SerializeField]
	private AudioClip attackSound;
	[SerializeField]
	private AudioClip dashSound;

	protected override void Active(Attack attack, TargetTags targetTags)
	{
	}

	protected override void Active(Attack attack, IHitableObject target)
	{
		StartCoroutine(Flying(target));
	}

	private IEnumerator Flying(IHitableObject target)
	{
		if (useCast)
		{
			animator.SetTrigger("Cast");
			yield return new WaitForSeconds(castingTime);
		}
		AudioManager.PlaySound(attackSound);
		AudioManager.PlaySound(dashSound);

		animator.SetTrigger("Attack");

		var startTime = Time.time;
		var endTime = Time.time + flyingTime;
		var dir = (Vector3)(target.GetPosition() - owner.GetPosition());
		dir.y = 0;

        // After this, dir points along -x when the y rotation is 180 and along +x otherwise,
        // whatever side the target is on. A zero x offset gives no movement.
        if ((0 < dir.x) == (transform.rotation.eulerAngles.y == 180))
			dir = -dir;
		

		while (Time.time < endTime)
		{
			// For example, 6 units over 0.6 s at a deltaTime of 0.02 moves the owner 0.2 units a
			// step.
			var delta = flyingDistance / flyingTime * Time.deltaTime;
			owner.transform.position += dir.normalized * delta;
			yield return new WaitForFixedUpdate();
		}
	}
}
