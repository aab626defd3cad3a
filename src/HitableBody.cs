/*
 * Marks a box collider as a hittable part of an owner and maps object tags to target flags for hit
 * filtering.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(BoxCollider2D))]
public class HitableBody : SerializedMonoBehaviour
{
	public IHitableObject owner { get; private set; }
	public float top { get; private set; }

	BoxCollider2D box;

	void Awake()
	{
		box = GetComponent<BoxCollider2D>();
		top = box.offset.y + box.size.y;

        // An owner that is already set is kept; otherwise the nearest parent implementing
        // IHitableObject is used.
        owner = owner ?? GetComponentInParent<IHitableObject>();
        name = $"Body({owner.GetId()})";
	}

	public void Active(bool flag)
	{
		box.enabled = flag;
	}

	public static TargetTags TagToEnum(string tag)
	{
		if (tag == "Champion")
			return TargetTags.Champion;

		if (tag == "Monster")
			return TargetTags.Monster;

		if (tag == "Ground")
			return TargetTags.Ground;

		return 0;
	}

	public static bool CanHit(string targetTag, TargetTags targetTags)
	{
		// Tags other than the three known ones map to 0 and so never match.
		return (TagToEnum(targetTag) & targetTags) != 0;
	}
}
