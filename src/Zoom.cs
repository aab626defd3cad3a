/*
 * Zooms and moves the main camera to a point, holds there, then returns, all as one DOTween
 * sequence. The Do overloads narrow down to the Vector2 version, optionally blending the target
 * with the current camera position first. When ProCamera2D is present, it is disabled during the
 * sequence and re-enabled after snapping to the destination.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

public class Zoom : MonoBehaviour {

  [Button]
  void _Do(
    Vector3 dst, float value, float preDelay, float delay,
    Action OnZoom = null, Action OnZoomArrive = null) {
    // The Vector3 converts to a Vector2, which drops its z.
    Do(dst, value, preDelay, delay);
  }
  public static void Do(
    float posX, float value, float preDelay, float delay,
    Action OnZoom = null, Action OnZoomArrive = null
    ) {
    // A lerp of 1 moves the camera all the way to posX.
    Do(posX, 1, value, preDelay, delay, OnZoom, OnZoomArrive);
  }
  public static void Do(
    float posX, float lerp, float value, float preDelay, float delay,
    Action OnZoom = null, Action OnZoomArrive = null
    ) {
    Vector2 pos = Camera.main.transform.position;
    // Only x is blended and the camera keeps its y; for example, camera x 0, posX 10 and lerp 0.5
    // give x 5.
    pos.x = Mathf.Lerp(pos.x, posX, lerp);

    Do(pos, value, preDelay, delay, OnZoom, OnZoomArrive);
  }
  public static void Do(
    Vector2 dst, float lerp, float value, float preDelay, float delay,
    Action OnZoom = null, Action OnZoomArrive = null
    ) {

    dst = Vector2.Lerp(Camera.main.transform.position, dst, lerp);

    Do(dst, value, preDelay, delay, OnZoom, OnZoomArrive);
  }
  public static void Do(
    Vector2 dst, float value, float preDelay, float delay,
    Action OnZoom = null, Action OnZoomArrive = null
    ) {
    if (Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Exists)
      Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.enabled = false;

    Vector3 dstPos = dst;
    // Keeps the camera's own z, so the move stays in its plane.
    dstPos.z = Camera.main.transform.position.z;
    Vector3 originPos = Camera.main.transform.position;
    float originZoom = Camera.main.orthographicSize;

    // SetUpdate(true) runs the sequence regardless of Time.timeScale.
    Sequence sequence = DOTween.Sequence().SetUpdate(true);

    sequence.Append(Camera.main.DOOrthoSize(value, preDelay));
    Tweener move = Camera.main.transform.DOMove(dstPos, preDelay);
    move.OnComplete(() => { OnZoom?.Invoke(); });
    // Join runs the move alongside the zoom, both over preDelay.
    sequence.Join(move);

    sequence.AppendInterval(delay);
    // This fires once, after the hold interval.
    sequence.AppendCallback(() => { OnZoomArrive?.Invoke(); });

    if (Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Exists) {
      sequence.OnComplete(() => {  // HACK PPF바뀔때 일어나는 문제 방지
        // Restores the zoom as a separate tween once the sequence ends, and leaves the camera at
        // the destination instead of moving it back.
        Camera.main.DOOrthoSize(originZoom, preDelay);
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.MoveCameraInstantlyToPosition(dstPos);
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.enabled = true;
      });
    } else {
      sequence.Append(Camera.main.transform.DOMove(originPos, preDelay));
      sequence.Join(Camera.main.DOOrthoSize(originZoom, preDelay));
    }
  }
}
