/*
 * Hops the owner from one nearby target to the next, hitting each once, then returns it to where
 * it started. Activing holds the owner and makes it invincible. For up to targetCount rounds it
 * asks GetTarget for the nearest hittable object within range that has not been hit yet. It tweens
 * the owner to that target over interval seconds, with the camera following on x, and hits the
 * target. hitedTargets is cleared at the end, so the next use starts fresh.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class Skill_MY_B : Skill
{
	[Header("MY B")]
	[SerializeField]
	private TrailRenderer skid;
	[SerializeField]
	private int targetCount;
	[SerializeField]
	private float range;
	[SerializeField]
	private float interval;
	[SerializeField]
	private GameObject body;

	private HashSet<GameObject> hitedTargets = new HashSet<GameObject>();

	protected override void Active(Attack attack, TargetTags targetTags)
	{
		StartCoroutine(Activing(attack, targetTags));
	}
	protected override void Active(Attack attack, IHitableObject target)
	{
	}

	private IHitableObject GetTarget(TargetTags targetTags)
	{
		var targets = Physics2D.CircleCastAll(transform.position, range, Vector3.zero, 1, Attack.HitableLayerMask);

		targets = targets.Where(target => HitableBody.CanHit(target.collider.tag, targetTags) && !hitedTargets.Contains(target.collider.gameObject)).ToArray();

		if (targets.Length == 0)
			return null;

		// Squared distances give the same order as distances without square roots, and the first
		// entry is the nearest.
		System.Array.Sort(targets, (t1, t2) => 
		{ 
			float d1 = (transform.position - t1.transform.position).sqrMagnitude;
			float d2 = (transform.position - t2.transform.position).sqrMagnitude;
			return d1.CompareTo(d2);	
		});

		return targets[0].collider.GetComponent<HitableBody>().owner;
	}
	private IEnumerator Activing(Attack attack, TargetTags targetTags)
	{
		activing.Add(this);
		((Champion)owner).Hold(true);
		owner.animator.Disable();
		owner.Invinsible(true, this);
		body.gameObject.SetActive(true);

		skid.gameObject.SetActive(true);
		Vector3 originPosition = owner.transform.position;
		Quaternion originRotation = owner.transform.rotation;
		for (int i = 0; i < targetCount; i++)
		{
			var target = GetTarget(targetTags);
			
			// When no targets are left, the chain ends early.
			if(target == null)
				break;
			
			hitedTargets.Add(target.GetTransform().gameObject);
			body.transform.right = target.GetPosition() - owner.GetPosition();

			owner.transform.DOMove(target.GetPosition(), interval);
			target.Hited(attack);

			float endTime = Time.time + interval;
			var camY = Camera.main.transform.position.y;
			var camZ = Camera.main.transform.position.z;
			while (Time.time < endTime)
			{
				// Only the camera's x follows the owner. Its y and z stay at their values from the
				// start of the round.
				Camera.main.transform.position = new Vector3(owner.transform.position.x, camY, camZ);
				yield return new WaitForEndOfFrame();
			}
		}

		body.gameObject.SetActive(false);
		owner.animator.Enable();
		((Champion)owner).Hold(false);
		activing.Remove(this);
		hitedTargets.Clear();

		owner.transform.DOMove(originPosition, 0.1f);
		owner.transform.rotation = originRotation;
		// Invincibility lasts through the trail's fade and 2 s more after the owner is released.
		yield return new WaitForSeconds(skid.time);

		skid.gameObject.SetActive(false);
		yield return new WaitForSeconds(2f);

		owner.Invinsible(false, this);
	}

}
