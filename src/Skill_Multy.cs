/*
 * Activates a list of skills one after another, interval seconds apart, for the same owner and
 * target. Active stores the caller's option and passes only its OnHit on to each sub-skill.
 * Activing invokes the OnActive, OnAfterDelay and OnEnd callbacks around the sequence.
 */
using System.Collections;
using UnityEngine;

public class Skill_Multy : Skill
{
	[SerializeField]
	private Skill[] skills;

	[SerializeField]
	private float interval;

	private Option option;
	private Option eachOption;
	private Character activedOwner;
	private IHitableObject activedTarget;
	public override bool isNoDelay => false;

	public override bool Active(Character owner, Option option, IHitableObject target = null)
	{
		activedOwner = owner;
		activedTarget = target;
		this.option = option;
		
		eachOption = default;
		eachOption.OnHit = this.option.OnHit;
		
		// The base receives an empty option, so the caller's callbacks are invoked only from
		// Activing.
		return base.Active(owner, default(Option), target);
	}
	protected override void Active(Attack attack, TargetTags targetTags)
	{
		StartCoroutine(Activing());
	}

	protected override void Active(Attack attack, IHitableObject target)
	{
		StartCoroutine(Activing());
	}
	private IEnumerator Activing()
	{
		activing.Add(this);

		if(option.OnActive != null)	
			option.OnActive();

		for(var i = 0; i < skills.Length; i++)
		{
			skills[i].Active(activedOwner, eachOption, activedTarget);
			yield return new WaitForSeconds(interval);
		}

		if(option.OnAfterDelay != null)	
			option.OnAfterDelay();

		yield return new WaitForSeconds(status.afterDelay);

		if(option.OnEnd != null)	
			option.OnEnd();
		
		activing.Remove(this);
	}
}
