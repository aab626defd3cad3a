/*
 * Fires a bullet and makes the camera follow it, while the owner stays locked and invincible until
 * the bullet is destroyed. Active saves the camera's first target, its x offset and the horizontal
 * smoothness before overriding them. OnDestroyBullet restores them 0.4 s later with a large shake,
 * then unlocks the owner.
 */
using System;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class Skill_JX_U : Skill_Shoot
{
	[SerializeField]
	private float smoothConvertingTime;

	private float originXOffset;
	private float originSmoothness;
	private Transform originCamTarget;
	protected override void Active(Attack attack, TargetTags targetTags)
	{
		PlayLoopSound();
		base.Active(attack, targetTags);

		// The camera target, offset and smoothness are saved here so OnDestroyBullet can restore
		// them after following the bullet.
		originCamTarget = ProCamera2D.Instance.CameraTargets[0].TargetTransform;
		originXOffset = ProCamera2D.Instance.CameraTargets[0].TargetOffset.x;
		originSmoothness = ProCamera2D.Instance.HorizontalFollowSmoothness;

		// A near-zero smoothness makes the camera track the fast bullet with almost no lag.
		ProCamera2D.Instance.HorizontalFollowSmoothness = 0.01f;
		ProCamera2D.Instance.CameraTargets[0].TargetTransform = shootedBullet.transform;
		ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = 0;

		((Champion)owner).Lock();
		owner.Invinsible(true, this);

		activing.Add(this);
		shootedBullet.OnDestroy += OnDestroyBullet;
		
	}
	private void OnDestroyBullet()
	{
		// The loop sound stops 0.3 s after the bullet is destroyed, shortly before the restore
		// runs at 0.4 s.
		Invoke("StopLoopSound", 0.3f);
		Action restore = () => {
			ProCamera2DShake.Instance.Shake("Explosion(Large)");

			ProCamera2D.Instance.CameraTargets[0].TargetTransform = originCamTarget;
			ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = originXOffset;
			ProCamera2D.Instance.HorizontalFollowSmoothness = originSmoothness;
			// The handler unsubscribes itself, so the restore runs only once per bullet.
			shootedBullet.OnDestroy -= OnDestroyBullet;

			((Champion)owner).UnLock();
			owner.Invinsible(false, this);
		};

		activing.Remove(this);

		StartCoroutine(restore.After(0.4f));
	}
}
