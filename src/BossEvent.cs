/*
 * Runs a one-shot boss intro when a collider tagged Champion enters this trigger. The event locks
 * the champion, hides the gamepad and turns ProCamera2D off, then plays one DOTween sequence on
 * Camera.main: zoom in and pan to the boss, hold, then pan to the midpoint between the start and
 * the boss while zooming back out. The sequence's completion hands the camera back to ProCamera2D
 * with the boss added as a target, restores input and raises OnEndEvent. Skip, also bound to
 * Space, jumps straight to that completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using Field;
using UnityEngine;

public class BossEvent : MonoBehaviour
{
    public event Action OnZoom;
    public event Action OnEndEvent;

    const float curtainPreDelay = 1f;

    [SerializeField] float zoomValue = 3;
    [SerializeField] float zoomDuring = 1;
    [SerializeField] float zoomAfterDelay = 1;
    [SerializeField] float bossRightMargin;

    [SerializeField] BoxCollider2D camArea;
    [SerializeField] ProCamera2DNumericBoundaries camOption;

    private GamePad gamePad;
    private bool isActived;

    Sequence animating;

    void Start()
    {
        gamePad = FindObjectOfType<GamePad>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // isActived is set after ActiveEvent, so the intro runs at most once per instance.
        if (isActived) return;

        if (collision.tag != "Champion") return;

        ActiveEvent(collision.GetComponentInParent<Champion>());
        isActived = true;
    }

    IEnumerator Curtain()
    {
        yield return new WaitForSeconds(curtainPreDelay);
    }

    void ActiveEvent(Champion champion)
    {
        // Clears any held left or right input before the pad is hidden for the intro.
        var gamepad = FindObjectOfType<GamePad>();
        gamepad.ReleaseLeft();
        gamepad.ReleaseRight();

        var boss = JungleMonster.boss;

        float left, right, up, down;
        left = camArea.bounds.min.x;
        right = camArea.bounds.max.x;
        up = camArea.bounds.max.y;
        down = camArea.bounds.min.y;

        // The boundaries are copied from camArea's world bounds now, but only take effect when
        // camOption is enabled in the completion callback.
        camOption.LeftBoundary = left;
        camOption.RightBoundary = right;
        camOption.TopBoundary = up;
        camOption.BottomBoundary = down;

        // ProCamera2D is switched off so it does not fight the tweens that move Camera.main
        // directly.
        ProCamera2D.Instance.enabled = false;

        var originalSize = Camera.main.orthographicSize;

        animating = DOTween.Sequence();
        var originPosition = Camera.main.transform.position;

        champion.Stop();
        champion.Lock();
        champion.Invinsible(true, this);
        gamePad.gameObject.SetActive(false);

        StartCoroutine(Curtain());

        animating.Append(Camera.main.DOOrthoSize(zoomValue, zoomDuring));

        // The camera centres at the boss x minus bossRightMargin, e.g. boss at 20 with margin 4
        // gives 16; when this pan ends, OnZoom fires and the boss appearance animation starts.
        var moving = Camera.main.transform.DOMoveX(JungleMonster.boss.transform.position.x - bossRightMargin, zoomDuring).OnComplete(() =>
        {
            OnZoom?.Invoke();
            BossAppearAnimation.Animate();
        });
        animating.Join(moving);
        animating.OnPlay(boss.Growl);

        animating.AppendInterval(zoomAfterDelay);
        // The return pan targets the x midpoint between the starting camera and the boss, e.g.
        // start 0 and boss 20 gives 10; y and z stay at the start values.
        originPosition.x = (originPosition.x + JungleMonster.boss.transform.position.x) / 2;
        animating.Append(Camera.main.transform.DOMove(originPosition, zoomDuring));
        animating.Join(Camera.main.DOOrthoSize(originalSize, zoomDuring));
        
        animating.OnComplete(() =>
        {
            gamePad.gameObject.SetActive(true);
            StageUI.instance.EnableBoss(boss);
            // ProCamera2D is synced to where the tweens left the camera before it is re-enabled,
            // so it does not snap back to its old position.
            ProCamera2D.Instance.MoveCameraInstantlyToPosition(Camera.main.transform.position);
            ProCamera2D.Instance.AddCameraTarget(boss.transform, .5f, 0f, 0f);
            ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = 0f;
            ProCamera2D.Instance.enabled = true;
            camOption.enabled = true;

            champion.UnLock();
            champion.Invinsible(false, this);

            OnEndEvent?.Invoke();
        });
    }

    public void Skip()
    {
        // Before the event starts there is no sequence to skip; Complete runs the OnComplete
        // handler at once, then Kill discards the sequence.
        if (animating == null) return;
        animating.Complete();
        animating.Kill();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space)) Skip();
    }

}
