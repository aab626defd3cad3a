/*
 * For `during` seconds it speeds up the owner's animators, adds a buff, and repeats an area attack
 * every attackInterval seconds while the owner is invincible. The loop stops early if the owner
 * dies. Afterwards animator speeds return to 1, the buff is removed, and invincibility ends 1.5 s
 * later. OnDestroy removes a buff that is still held and stops the loop sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_MY_U : Skill
{
	const string buffId = "my_u";
	
	[SerializeField]
	private Skill_AreaHit_Box area;

	[Header("My U")]
	[SerializeField]
	private float during = 10;
	[SerializeField]
	private float animatorSpeed = 3.0f;
	[SerializeField]
	private float attackInterval = 0.3f;

	[SerializeField]
	private AudioClip[] attackSounds;


	private Buff buff;

	protected override void Active(Attack attack, TargetTags targetTags)
	{
		StartCoroutine(Activing(attack, targetTags));
	}
	protected override void Active(Attack attack, IHitableObject target)
	{
	}

	private IEnumerator Activing(Attack attack, TargetTags targetTags)
	{
		activing.Add(this);
		
		PlayLoopSound();
		var animators = owner.GetComponentsInChildren<Animator>();
		animators.ForEach(a => a.speed = animatorSpeed);

		// The buff is kept in a field so OnDestroy can remove it if the object is destroyed
		// mid-use.
		buff = new Buff(buffId);
		((Champion)owner).AddBuff(buff);

		float currentTime = Time.time;
		attack.OnHit += ((Champion)owner).Charge;
		owner.Invinsible(true, this);

		// For example, during 10 and attackInterval 0.3 give about 34 attacks.
		while (Time.time < currentTime + during)
		{
			if(owner.isDead)
				break;
			
			Attack(attack, targetTags);
			yield return new WaitForSeconds(attackInterval);
		}
		StopLoopSound();

		animators.ForEach(a => a.speed = 1.0f);
		
		((Champion)owner).RemoveBuff(buff);
		buff = null;

		activing.Remove(this);
		yield return new WaitForSeconds(1.5f);

		owner.Invinsible(false, this);
	}
	private void Attack(Attack attack, TargetTags targetTags)
	{
		((MasterYi)owner).GenSwordEffect();
		AudioManager.PlaySound(attackSounds.Random());
		owner.animator.Attack();
		area.Active(attack, targetTags);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if(buff != null)
			((Champion)owner).RemoveBuff(buff);
		
		StopLoopSound();
	}
		
}
