/*
 * Fires another skill a random number of times between minRepeat and maxRepeat, interval seconds
 * apart, then ends itself. Active stores the owner and target and passes only the caller's OnHit
 * and OnKill on to each repetition. The targeted path can play an effect at the target first.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Repeat : Skill
{
	[Header("Repeat")]
	[SerializeField]
	private bool useTargetEffect;
	[ShowIf("useTargetEffect", true)]
	[ValueDropdown("GetEffectNames")]
	[SerializeField]
	private string targetEffectName;
	[SerializeField]
	private Skill skill;
	[SerializeField]
	private int minRepeat;
	[SerializeField]
	private int maxRepeat;
	[SerializeField]
	private float interval;
	[SerializeField]
	private bool isBuff;

	private Option option;
	private Option eachOption;
	private Character activedOwner;
	private IHitableObject activedTarget;
	public override bool isNoDelay => isBuff;


	public override bool Active(Character owner, Option option, IHitableObject target = null)
	{
		activedOwner = owner;
		activedTarget = target;
		this.option = option;
		
		eachOption = default;
		eachOption.OnHit = this.option.OnHit;
		eachOption.OnKill = this.option.OnKill;
		
		return base.Active(owner, this.option, target);
	}
	protected override void Active(Attack attack, TargetTags targetTags)
	{
		StartCoroutine(Attacking(null));
	}

	protected override void Active(Attack attack, IHitableObject target)
	{
		if(useTargetEffect)
			EffectAnimator.Play(targetEffectName, target.GetPosition());
		StartCoroutine(Attacking(target));
	}
	protected override void Awake()
	{
		base.Awake();
		// Delay is forced to 999 in both Awake and Reset, which overrides any inspector value.
		// Attacking ends the run with ForceEnd.
		status.delay = 999;
	}
	protected override void Reset()
	{
		base.Reset();
		status.delay = 999;
	}

	private IEnumerator Attacking(IHitableObject target)
	{
		activing.Add(this);
		// Random.Range with ints excludes its upper bound, so the +1 makes maxRepeat reachable.
		// For example, 2 and 4 give 2, 3 or 4.
		var repeat = Random.Range(minRepeat, maxRepeat + 1);
		for (int i = 0; i < repeat; i++)
		{
			skill.Active(activedOwner, eachOption, target);
			yield return new WaitForSeconds(interval);
		}
		activing.Remove(this);
		ForceEnd();
	}
}
