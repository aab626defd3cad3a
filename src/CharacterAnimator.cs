/*
 * Base sprite-character animator that wraps one Animator and all child SpriteRenderers. Awake
 * caches the renderers and each one's material. Hited swaps in a flash material for 0.15 seconds
 * and then restores the cached materials. Try fires a trigger only when the current state allows
 * it. Subclasses override the movement and attack hooks, and MonsterAnimator calls Awake again to
 * rebuild the caches after a skin change.
 */
using DG.Tweening;
using Sirenix.Serialization;
using UnityEngine;
using Sirenix.OdinInspector;
using System.Collections;

[System.Serializable, RequireComponent(typeof(Animator))]
public class CharacterAnimator : SerializedMonoBehaviour
{
	protected Animator animator;
	SpriteRenderer[] srs;
	Material[] mats;

	public virtual void Attack ()
	{
	}

	virtual protected void Awake ()
	{
		srs = GetComponentsInChildren<SpriteRenderer> ();

		// The mats array runs parallel to srs. Index i is the material that renderer i gets back
		// after a flash.
		mats = new Material[srs.Length];
		for (int i = 0; i < srs.Length; i++) {
			mats [i] = srs [i].material;
		}
		animator = GetComponent<Animator> ();
	}

	public void Enable ()
	{
		foreach (var sr in srs) {
			sr.enabled = true;
			sr.Fade (1);
		}
	}

	public void Disable ()
	{
		srs.ForEach (sr => {
			sr.enabled = false;
		}
		);
	}

	/// <summary>
	/// With no states given, the trigger always fires. Otherwise it fires only if the current state
	/// on layer 0 matches one of them. For example, with ("Idle", "Move"), a character that is
	/// mid-attack returns false. An inactive object always returns false.
	/// </summary>
	public bool Try (string trigger, params string[] validStates)
	{
		if (!gameObject.activeInHierarchy) {
			return false;
		}

		if (validStates.Length == 0) {
			animator.SetTrigger (trigger);

			return true;
		}

		for (int i = 0; i < validStates.Length; i++) {
			var state = validStates [i];
			if (!animator.GetCurrentAnimatorStateInfo (0).IsName (state)) {
				continue;
			}

			animator.SetTrigger (trigger);

			return true;
		}

		return false;
	}

	virtual public void Invinsible (bool flag)
	{
		for (int i = 0; i < srs.Length; i++) {
			var color = srs [i].color;
			// Invincibility is shown as half transparency, and alpha goes back to full when it
			// ends.
			color.a = (flag) ? 0.5f : 1f;
			srs [i].color = color;
		}
	}

	virtual public void Hited ()
	{
		StartCoroutine (Hited_ ());
	}

	IEnumerator Hited_ ()
	{
		float hitDuring = 0.15f;

		var flash = MonsterTable.GetFlashMaterial ();
		for (int i = 0; i < srs.Length; i++) {
			srs [i].material = flash;
		}

		yield return new WaitForSeconds (hitDuring);

		for (int i = 0; i < srs.Length; i++) {
			srs [i].material = mats [i];
		}
	}

	virtual protected void OnEnable ()
	{
		// The materials are restored here because deactivation stops a running Hited_ coroutine
		// and could leave the flash material in place.
		for (int i = 0; i < srs.Length; i++) {
			srs [i].material = mats [i];
		}
		Enable ();
	}

	virtual public void Jump ()
	{
		animator.SetBool ("Jump", true);
	}

	virtual public void Ground ()
	{
		animator.SetBool ("Jump", false);
	}

	virtual public void Move ()
	{
		animator.SetBool ("Move", true);
	}

	virtual public void Stop ()
	{
		animator.SetBool ("Move", false);
	}

	virtual public bool Dead ()
	{
		return Try ("Dead");
	}
}
