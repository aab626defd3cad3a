/*
 * Timeline clip asset that builds the add or remove behaviour for one clip. CreatePlayable clones
 * the template, hands the clone the TimelineClip reference that the track assigned, and resolves
 * the exposed Transform against the graph's resolver.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using System;

[Serializable]
public class PC2DAddOrRemoveCameraTargetClip : PlayableAsset, ITimelineClipAsset
{
	public ExposedReference<Transform> cameraTarget;
	public PC2DAddOrRemoveCameraTargetBehaviour template = new PC2DAddOrRemoveCameraTargetBehaviour ();

	public TimelineClip ClipReference { get; set; }

	public ClipCaps clipCaps {
		// The clip offers no blending, extrapolation or speed features.
		get { return ClipCaps.None; }
	}

	public override Playable CreatePlayable (PlayableGraph graph, GameObject owner)
	{
		var playable = ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>.Create (graph, template);
		PC2DAddOrRemoveCameraTargetBehaviour clone = playable.GetBehaviour ();
		clone.ClipReference = ClipReference;
		clone.cameraTarget = cameraTarget.Resolve (graph.GetResolver ());
		return playable;
	}
}
