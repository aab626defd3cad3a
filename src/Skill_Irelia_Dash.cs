/*
 * Chains a dash into a targeted hit. Once the base checks pass, it runs the dash skill with an end
 * callback that hits the target, and it plays a detached particle effect turned like the owner.
 * The cooldown is reset whenever the option reports a kill.
 */
using UnityEngine;

public class Skill_Irelia_Dash : Skill
{
	[SerializeField]
	private ParticleSystem ps;
	[SerializeField]
	private Skill_Target_Hit hit;
	[SerializeField]
	private Skill_Dash dash;
	[SerializeField]
	private float attackRange;

	protected override void Awake()
	{
		base.Awake();
		// The particles are unparented so that owner rotation does not carry them. Update moves
		// them to the owner every frame, and OnDestroy removes them.
		ps.transform.SetParent(null);
	}
	public override bool Active(Character owner, Option option, IHitableObject target = null)
	{
		if (!base.Active(owner, option, target))
			return false;

		// Each kill reported through the option resets this skill's cooldown.
		option.OnKill += (_) => ResetCooltime();
		
		var dashOption = option;
		// The hit runs from the dash's end callback, so the target is struck when the dash
		// finishes.
		dashOption.OnEnd += () => hit.Active(owner, option, target);

		var result = dash.Active(owner, dashOption, target);

		if(result)	
		{
			ps.transform.rotation = owner.transform.rotation;
			ps.Play();
		}

		return result;
	}
	private void Update()
	{
		ps.transform.position = owner.GetPosition();
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (ps != null) Destroy(ps.gameObject);
	}
	public override bool CanKill(int hp)
	{
		// Kill prediction is passed to the hit skill, since that skill deals the damage.
		return hit.CanKill(hp);
	}

    protected override void Active(Attack attack, TargetTags targetTags)
    {
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        
    }
}
