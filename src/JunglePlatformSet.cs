/*
 * Runs a boss arena inside a platform set. Start finds the child JungleMonster and copies
 * camArea's bounds into numeric camera boundaries, which stay off until entry. It then wires two
 * portals. goJungle sends the champion to whiteHole, raises the camera by camPosY, adds the boss
 * as a camera target, turns the boundaries on and starts the battle. The boss's death runs Clear,
 * which drops loot and shows goStage. goStage returns the champion to goJungle's position, removes
 * the boss target and turns the boundaries off.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System;
using UnityEngine;

public class JunglePlatformSet : PlatformSet
{
    public event Action OnClear;
    public event Action OnEnterJungle;
    public event Action OnExitJungle;
    public JungleMonster boss { get; private set; }

    [SerializeField]
    private BoxCollider2D camArea;
    [SerializeField]
    private Transform whiteHole;
    [SerializeField]
    private float camPosY;
    [SerializeField]
    private Portal goJungle;
    [SerializeField]
    private Portal goStage;

    ProCamera2DNumericBoundaries camOption;
    Transform originCamYTarget;

    public override void Awake()
    {
        base.Awake();
        // The boundaries component must sit on this same GameObject, because Start writes to it
        // without a null check.
        camOption = GetComponent<ProCamera2DNumericBoundaries>();
    }

    void Start()
    {
        boss = GetComponentInChildren<JungleMonster>();
        goStage.gameObject.SetActive(false);
        // goStage stays hidden until this death handler runs Clear and shows it.
        boss.OnDead += Clear;

        float left, right, top, bottom;

        left = camArea.bounds.min.x;
        right = camArea.bounds.max.x;
        top = camArea.bounds.max.y;
        bottom = camArea.bounds.min.y;

        // The limits are stored now but stay off until the champion passes through goJungle.
        camOption.UseNumericBoundaries = false;
        camOption.LeftBoundary = left;
        camOption.RightBoundary = right;
        camOption.TopBoundary = top;
        camOption.BottomBoundary = bottom;

        goJungle.OnEvent +=
            (champion) =>
        {
            champion.transform.position = whiteHole.transform.position;
            goJungle.gameObject.SetActive(false);

            ProCamera2D.Instance.MoveCameraInstantlyToPosition((Vector2)Camera.main.transform.position + (Vector2.up * camPosY));
            ProCamera2D.Instance.AddCameraTarget(boss.transform, 0.7f);
            // The first camera target's horizontal offset is 0 inside the arena and is set back to
            // 3 when leaving, so at least one target must already exist.
            ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = 0;
            Camera.main.orthographicSize = 6;

            camOption.UseNumericBoundaries = true;
            camOption.enabled = true;
            boss.StartBattle();
            OnEnterJungle?.Invoke();
        };

        goStage.OnEvent +=
            (champion) =>
        {
            champion.transform.position = goJungle.transform.position;

            // The boss is added as a target on entry and removed here on exit.
            ProCamera2D.Instance.RemoveCameraTarget(boss.transform);
            Camera.main.orthographicSize = 6;
            ProCamera2D.Instance.MoveCameraInstantlyToPosition(new Vector2(Camera.main.transform.position.x, 0f));
            ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = 3f;

            camOption.enabled = false;
            goStage.gameObject.SetActive(false);
            OnExitJungle?.Invoke();
        };
    }

    private void Clear()
    {
        // With gemCount at 1, the loop drops a single gem.
        int gemCount = 1;
        for (var i = 0; i < gemCount; i++)
        {
            var gem = Instantiate(ItemTable.GetGem());
            // Integer arguments select the int overload, whose upper bound is exclusive, so x and
            // y are each -1 or 0. After the +3 below, each drop lands 0 to 1 unit left of the boss
            // and 2 to 3 units above it.
            float x = UnityEngine.Random.Range(-1, 1);
            float y = UnityEngine.Random.Range(-1, 1);
            gem.transform.position = boss.GetPosition() + new Vector2(x, y + 3);
        }
        var potion = Instantiate(ItemTable.GetPosion());
        float x2 = UnityEngine.Random.Range(-1, 1);
        float y2 = UnityEngine.Random.Range(-1, 1);
        potion.transform.position = boss.GetPosition() + new Vector2(x2, y2 + 3);
        goStage.gameObject.SetActive(true);
        OnClear?.Invoke();
    }
}
