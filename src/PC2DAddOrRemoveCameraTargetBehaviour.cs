/*
 * Runtime data for one timeline clip that adds or removes a ProCamera2D target. The mixer reads
 * action, cameraTarget and the clip start time from it.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using System;

[Serializable]
public class PC2DAddOrRemoveCameraTargetBehaviour : PlayableBehaviour
{
	public Transform cameraTarget;
	public PC2DAddOrRemoveCameraTarget action;

	public TimelineClip ClipReference { get; set; }

	public float ClipStartTime {
		get { return (float) ClipReference.start; }
	}

	public override void OnGraphStart (Playable playable)
	{
		// ClipReference must already be set by the clip asset, or this throws.
		ClipReference.displayName = (action == PC2DAddOrRemoveCameraTarget.add) ? "Add Camera Target" : "Remove Camera Target";
		base.OnGraphStart (playable);
	}
}
