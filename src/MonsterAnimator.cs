/*
 * Adds optional skins and a movement switch to the base animator. SetSkin activates only the
 * chosen skin child, rebuilds the renderer and material caches for it, and points animator at its
 * Animator. With useMove off, Move and Stop do nothing and attacks may start only from Idle.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class MonsterAnimator : CharacterAnimator
{
	[SerializeField]
	bool useSkin = false;
	[ShowIf ("useSkin", true), SerializeField]
	Dictionary<string, GameObject> skins;

	[SerializeField]
	bool useMove = true;

	public void SetSkin (string skinId)
	{
		foreach (var kv in skins) {
			kv.Value.gameObject.SetActive (kv.Key == skinId);
			if (kv.Key == skinId) {
				animator = kv.Value.GetComponent<Animator> ();
			}
		}

		// Awake resets animator to the root component, so the skin's Animator is assigned again on
		// the next line. An unknown skinId throws there.
		Awake (); // fetch srs and mats again
		animator = skins [skinId].GetComponent<Animator> ();
	}

	public override void Stop ()
	{
		if (!useMove) return;
		base.Stop ();
	}

	public override void Move ()
	{
		if (!useMove) return;
		base.Move ();
	}

	public override void Attack ()
	{
		if (!useMove) {
			Try ("Attack", "Idle");
		} else
			Try ("Attack", "Idle", "Move");
	}
}
