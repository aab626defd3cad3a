/*
 * Moves a fired projectile in a straight line and resolves what it touches. Shooted stores the
 * attack and target filter, sets a constant velocity and starts a lifetime timer. Update moves the
 * object each frame. On trigger contact, the collider tag is checked against targetTags and then
 * Hit applies damage, sound, effect and the OnHit callback. Disable deactivates the object and
 * raises OnDestroy, either when the lifetime ends or on a non-penetrating hit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections;

[System.Serializable]
public class Bullet : SerializedMonoBehaviour
{
	[SerializeField]
	bool usePenetration;

	[SerializeField]
	bool useScale;

	[SerializeField, Header ("Bullet")]
	bool useHitEffect = true;

	[SerializeField]
	AudioClip hitSound;

	[ShowIf ("useScale", true), SerializeField]
	Vector2 effectScale;

	[SerializeField]
	bool holdRotation;

	[ShowIf ("useHitEffect", true), ValueDropdown ("GetEffectNames"), SerializeField]
	string hitEffectName;
	protected List<string> GetEffectNames ()
	{
		return EffectTable.GetEffectNames ();
	}

	SpriteRenderer sr;
	Vector3 velocity;
	public event System.Action<IHitableObject> OnHit;
	public event System.Action OnDestroy;

	public Attack attack { get;private set; }
	public TargetTags targetTags { get;private set; }

	public Character owner { get { return attack.owner; } }

	void Update ()
	{
		transform.position += velocity * Time.deltaTime;
	}

	void OnDisable ()
	{
		// This clears any pending lifetime timer so it cannot disable the object after it has been
		// shot again.
		StopAllCoroutines ();
	}

	virtual public void Shooted (Attack attack, float speed, Vector2 direction, float duration, TargetTags targetTags)
	{
		this.attack = attack;
		this.targetTags = targetTags;

		if (!holdRotation) {
			this.transform.right = direction;
		}

		// Only the direction is kept from the input vector. For example, direction (3,4) with
		// speed 10 gives velocity (6,8).
		velocity = direction.normalized * speed;
		StartCoroutine (Disabling (duration));
	}


	IEnumerator Disabling (float after)
	{
		yield return new WaitForSeconds (after);
		Disable ();
	}

	void OnTriggerEnter2D (Collider2D collision)
	{
		var tag = HitableBody.TagToEnum (collision.tag);
		if (tag == TargetTags.Nothing) {
			return;
		}

		// 히트할 수 없는 객체이면 리턴.
		if ((targetTags & tag) == 0) {
			return;
		}

		if (tag == TargetTags.Ground) {
			// Ground has no hitable owner, so Hit gets null and only the sound, effect, callback
			// and disabling run.
			Hit (null);
		} else {
			var hitableBody = collision.GetComponent<HitableBody> ();
			Hit (hitableBody.owner);
		}
	}

	virtual protected void Hit (IHitableObject target)
	{
		if (target != null) {
			target.Hited (attack);
		}

		if (hitSound != null) {
			AudioManager.PlaySound (hitSound);
		}

		if (useHitEffect) {
			// A random offset of up to ±0.1 on each axis keeps repeated hits at one spot from
			// stacking exactly.
			var offsetX = UnityEngine.Random.Range (-0.1f, 0.1f);
			var offsetY = UnityEngine.Random.Range (-0.1f, 0.1f);
			var offset = new Vector3 (offsetX, offsetY);

			// hitEffect size control
			var scale = (!useScale) ? (Vector2)transform.localScale : effectScale;
			EffectAnimator.Play (hitEffectName, transform.position + offset, scale);
		}

		if (OnHit != null) {
			OnHit.Invoke (target);
		}

		// Penetrating bullets stay active and can hit further targets until their lifetime ends.
		if (!usePenetration) {
			Disable ();
		}
	}

	public virtual void Disable ()
	{
		StopAllCoroutines ();
		gameObject.SetActive (false);

		if (OnDestroy != null) {
			OnDestroy ();
		}
	}
}
