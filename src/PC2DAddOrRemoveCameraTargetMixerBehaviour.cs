/*
 * Fires camera-target changes when the timeline playhead crosses a clip's start. Each frame, it
 * compares the previous frame's root time with the current one. Clip length plays no part, and
 * only forward crossings in play mode take effect.
 */
using UnityEngine;
using UnityEngine.Playables;
using Com.LuisPedroFonseca.ProCamera2D;


public class PC2DAddOrRemoveCameraTargetMixerBehaviour : PlayableBehaviour
{
	private float _currentTime;

	public override void ProcessFrame (Playable playable, FrameData info, object playerData)
	{
		int inputCount = playable.GetInputCount ();

		Playable timeline;
		var graph = playable.GetGraph ();
		timeline = graph.GetRootPlayable (0);
		float timelineTime = (float)timeline.GetTime ();

		for (int i = 0; i < inputCount; i++) {
			ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour> inputPlayable = (ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>)playable.GetInput (i);
			PC2DAddOrRemoveCameraTargetBehaviour input = inputPlayable.GetBehaviour ();
			if (Application.isPlaying) {
				// A clip fires once, on the frame the time passes its start. For example, with a
				// previous time of 1.9, a current time of 2.1 and a start of 2.0, it fires. Moving
				// backward never fires.
				if (_currentTime <= input.ClipStartTime && timelineTime > input.ClipStartTime) {
					if (input.action == PC2DAddOrRemoveCameraTarget.add) {
						ProCamera2D.Instance.AddCameraTarget (input.cameraTarget);
					} else {
						ProCamera2D.Instance.RemoveCameraTarget (input.cameraTarget, 0);
					}
				}
			}
		}

		_currentTime = timelineTime;
	}
}
