/*
 * Timeline track holding the camera-target clips. Before building the mixer, it gives each clip
 * asset its TimelineClip, which the behaviours need for their start time and display name.
 */
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

[TrackColor (1f, 0, 0.34033394f)]
[TrackClipType (typeof(PC2DAddOrRemoveCameraTargetClip))]
public class PC2DAddOrRemoveCameraTargetTrack : TrackAsset
{
	public override Playable CreateTrackMixer (PlayableGraph graph, GameObject go, int inputCount)
	{
		foreach (var clip in GetClips ()) {
			var addTarget = clip.asset as PC2DAddOrRemoveCameraTargetClip;
			if (addTarget != null) {
				addTarget.ClipReference = clip;
			}
		}

		return ScriptPlayable<PC2DAddOrRemoveCameraTargetMixerBehaviour>.Create (graph, inputCount);
	}
}
