/*
 * From Start, plays two particle systems and every frame casts a ray from this transform toward
 * each of the left and right end points. Each particle moves to the point where its ray hits.
 * Neither activation overload does anything, so the rays run for as long as the coroutine lives.
 */
using System.Collections;
using UnityEngine;

public class Skill_Red_Laser : Skill
{
	[SerializeField]
	private Transform left;
	[SerializeField]
	private Transform right;
	[SerializeField]
	private ParticleSystem leftParticle;
	[SerializeField]
	private ParticleSystem rightParticle;
	protected override void Active(Attack attack, TargetTags targetTags)
	{
	}

	protected override void Active(Attack attack, IHitableObject target)
	{
	}

	private void Start()
	{
		StartCoroutine(HitGround());
	}
	private void OnDrawGizmosSelected()
	{
		// The gizmos show the two ray paths in the editor.
		Gizmos.DrawLine(transform.position, left.transform.position);
		Gizmos.DrawLine(transform.position, right.transform.position);
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    private IEnumerator HitGround()
	{
		leftParticle.Play();
		rightParticle.Play();

		while (true)
		{
			var leftDir = left.position - transform.position;
			var rightDir = right.position - transform.position;
			var mask = GetLayerMask();
			// Each ray is as long as the distance to its end point, so hits beyond an end point
			// are ignored.
			var leftHit = Physics2D.Raycast(transform.position, leftDir, leftDir.magnitude, mask);
			var rightHit = Physics2D.Raycast(transform.position, rightDir, rightDir.magnitude, mask);

			if (leftHit)
			{
				// A particle moves to the hit point. When nothing is hit, it stays where it was.
				leftParticle.transform.position = leftHit.point;
			}
			if (rightHit)
			{
				rightParticle.transform.position = rightHit.point;
			}

			yield return new WaitForEndOfFrame();
		}
	}
}
