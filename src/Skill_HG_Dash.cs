/*
 * Dashes the owner in a straight line until its trigger box touches something it may hit. On that
 * contact it either damages a champion and ends, or stuns the owner. Active enables the box and
 * starts Dashing, and OnTriggerStay2D stops that coroutine on the first matching contact. The stun
 * path ends the skill after stunTime and raises OnStun before and after it.
 */
using System.Collections;
using System;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

[RequireComponent(typeof(BoxCollider2D))]
public class Skill_HG_Dash : Skill
{
	private BoxCollider2D box;
	public event Action<bool> OnStun;
	[SerializeField]
	private float dashSpeed;
	[SerializeField]
	private float stunTime;
	[SerializeField]
	private Transform dst;
	[SerializeField]
	private ShakePreset shake;
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private AudioClip[] stunSounds;

	private Attack attack;
	private Coroutine dashing;

	protected override void Reset()
	{
		base.Reset();
		// 999 keeps the after-delay far longer than any dash, so the skill is ended by ForceEnd in
		// the hit or stun path.
		status.afterDelay = 999;
	}
	protected override void Awake()
	{
		base.Awake();
		box = GetComponent<BoxCollider2D>();
		// The box stays off until Active, so no contact is handled outside a dash.
		box.enabled = false;
	}
	protected override void Active(Attack attack, TargetTags targetTags)
	{
		this.attack = attack;
		box.enabled = true;
		dashing = StartCoroutine(Dashing());
	}

	private void OnTriggerStay2D(Collider2D collision)
	{
		var targetTag = HitableBody.TagToEnum(collision.tag);
		if ((targetTag & targetTags) == 0)
			return;

		// Turning the box off first lets only the first matching contact count.
		box.enabled = false;
		if(targetTag == TargetTags.Champion)
		{
			var body = collision.GetComponent<HitableBody>();
			body.owner.Hited(attack);

			ForceEnd();
			animator.SetTrigger("Dash End");
		}
		else 
		{
			StartCoroutine(Stuning());
		}
		ProCamera2DShake.Instance.Shake(shake);
		StopCoroutine(dashing);
	}

	private IEnumerator Dashing()
	{
		// The direction is fixed when the dash starts. For example, dashSpeed 10 at 0.02 s per
		// frame moves the owner 0.2 units a frame.
		var dir = (dst.position - transform.position).normalized;
		while (true)
		{
			owner.transform.position += dashSpeed * dir * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
	private IEnumerator Stuning()
	{
		OnStun?.Invoke(true);
		animator.SetTrigger("Stun");
		stunSounds.ForEach(AudioManager.PlaySound);

		yield return new WaitForSeconds(stunTime);
		
		ForceEnd();
        OnStun?.Invoke(false);
		animator.SetTrigger("Stun End");
	}

    protected override void Active(Attack attack, IHitableObject target)
    {
    }
}
