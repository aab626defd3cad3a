/*
 * Animates a champion built from two Animators, one for the legs and one for the body, and routes
 * each base-class action to one or both of them. Move clears the idle flag on both, while Stop
 * sets it only when useMove is on. Attack goes to the body only, and Jump and Ground go to the
 * legs only. The [Button] attributes let each action be triggered from the Odin inspector.
 */
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;

public class ChampionAnimator2 : ChampionAnimator
{
	[SerializeField]
	Animator leg;
	[SerializeField]
	Animator body;
	[SerializeField]
	bool useMove = true;


	public void SetTriggerBody (string trigger)
	{
		body.SetTrigger (trigger);
	}

	public void SetTriggerLeg (string trigger)
	{
		leg.SetTrigger (trigger);
	}

	[Button]
	public override void Move ()
	{
		leg.SetBool ("isIdle", false);
		body.SetBool ("isIdle", false);
	}

	[Button]
	public override void Stop ()
	{
		// With useMove off, the idle flag is never set back after a Move.
		if (useMove) {
			leg.SetBool ("isIdle", true);
			body.SetBool ("isIdle", true);
		}
	}

	[Button]
	public override void Attack ()
	{
		body.SetTrigger ("attack");
	}

	[Button]
	public override void Jump ()
	{
		leg.SetBool ("jump", true);
	}

	[Button]
	public override void Ground ()
	{
		leg.SetBool ("jump", false);
	}

	/// <summary>
	/// Unlike the base Try-based Dead, this always fires both triggers and reports success.
	/// </summary>
	[Button]
	public override bool Dead ()
	{
		body.SetTrigger ("dead");
		leg.SetTrigger ("dead");

		return true;
	}

	[Button]
	public override void Resurrection ()
	{
		body.SetTrigger ("resurrection");
		leg.SetTrigger ("resurrection");
	}
}
