/*
 * Carries one hit's damage, the character that dealt it, and optional hit and kill callbacks. It
 * also exposes cached physics layer masks that collision code can filter with. Because Attack is a
 * struct, every assignment passes a copy.
 */
using UnityEngine;

public struct Attack
{
	/// <summary>
	/// -1 is a sentinel meaning the mask has not been computed yet. Layer lookups run only on the
	/// first read.
	/// </summary>
	static int HitableLayerMask_ = -1;
	public static int HitableLayerMask {
		get {
			if (HitableLayerMask_ == -1) {
				// Each layer index becomes one bit. For example, layers 8 and 9 give 256 | 512 =
				// 768.
				HitableLayerMask_ = (1 << LayerMask.NameToLayer ("Hitable Object")) | (1 << LayerMask.NameToLayer ("Hitable Champion"));
			}
			return HitableLayerMask_;
		}
	}

	static int AttackLayerMask_ = -1;
	public static int AttackLayerMask {
		get {
			if (AttackLayerMask_ == -1) {
				AttackLayerMask_ = (1 << LayerMask.NameToLayer ("Attack"));
			}
			return AttackLayerMask_;
		}
	}

	public int damage;
	public Character owner { get; private set; }
	public System.Action<IHitableObject> OnHit;
	public System.Action<IHitableObject> OnKill;

	public Attack (int damage, Character owner, System.Action<IHitableObject> OnHit = null, System.Action<IHitableObject> OnKill = null)
	{
		this.damage = damage;
		this.owner = owner;
		this.OnHit = OnHit;
		this.OnKill = OnKill;
	}
}
