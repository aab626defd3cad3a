/*
 * Runs a jungle boss room. Initialize creates the boss hidden under bossPosition, and See shows
 * it, copies camArea's bounds into the camera boundaries and wires both portals. Entering through
 * goJungle moves the champion to whiteHole, switches music, frames the boss and starts the battle.
 * The boss's death runs Clear, which drops coins, a gem and a potion, restores the earlier music
 * and shows goStage. Leaving through goStage restores the camera Y captured on entry. Awake and
 * Initialize must both run before See, because See uses camOption and boss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;

using Random = UnityEngine.Random;

namespace Field
{
    public class CellGroup_Jungle : CellGroup
    {
        private ProCamera2DNumericBoundaries camOption;
        /// <summary>
        /// Assigned nowhere in this class.
        /// </summary>
        private Transform originCamYTarget;
        /// <summary>
        /// Captured when the player enters, then played again by Clear once the boss dies.
        /// </summary>
        private AudioClip originMusic;

        // 정글몹
        public JungleMonster boss { get; private set; }

        // 정글몹 위치
        [SerializeField]
        private Transform bossPosition;

        // 보스 캠 박스 콜라이더
        [SerializeField]
        private BoxCollider2D camArea;

        // 하얀 구멍
        [SerializeField]
        private Transform whiteHole;

        // 캠 Y 위치
        [SerializeField]
        private float camPosY;

        // 정글 들어가기
        [SerializeField]
        private Portal goJungle;

        // 정령계 돌아가기
        [SerializeField]
        private Portal goStage;

        // 이벤트
        public event Action OnClear;
        public event Action OnEnterJungle;
        public event Action OnExitJungle;

        public void Awake()
        {
            // The numeric-boundaries component must sit on the same GameObject; See dereferences
            // it without a null check.
            camOption = GetComponent<ProCamera2DNumericBoundaries>();
        }

        // 보스 이름
        private string _bossId;

        // 음악
        private AudioClip _music;

        public void Initialize(string bossId, AudioClip music)
        {
            _bossId = bossId;
            _music = music;

            // The boss is created once per Initialize, parked at bossPosition's local origin, and
            // kept inactive until See.
            boss = JungleMonster.Generate(_bossId);
            boss.gameObject.SetActive(false);
            boss.transform.SetParent(bossPosition);
            boss.transform.localPosition = Vector3.zero;
        }

        // 볼 때
        public override void See()
        {
            base.See();
            // The way back stays hidden until Clear reactivates it, so the player can only leave
            // after the kill.
            goStage.gameObject.SetActive(false);

            boss.gameObject.SetActive(true);
            boss.transform.localPosition = Vector3.zero;
            // Clear is the only death handler added here; it drops the rewards and reopens
            // goStage.
            boss.OnDead += Clear;

            // 카메라 옵션 설정 초기화
            float leftBoundary = camArea.bounds.min.x;
            float rightBoundary = camArea.bounds.max.x;
            float topBoundary = camArea.bounds.max.y;
            float bottomBoundary = camArea.bounds.min.y;

            camOption.UseNumericBoundaries = false;
            camOption.LeftBoundary = leftBoundary;
            camOption.RightBoundary = rightBoundary;
            camOption.TopBoundary = topBoundary;
            camOption.BottomBoundary = bottomBoundary;

            // Both lambdas capture this local: the entry handler writes the camera's Y, and the
            // return handler reads it back to restore the view.
            float originCamY = 0;
            // 정글몹 입장 처리
            goJungle.OnEvent += champion =>
            {
                originMusic = AudioManager.bgm;
                AudioManager.PlayMusic(_music, 1.5f);
                champion.transform.position = whiteHole.transform.position;
                goJungle.gameObject.SetActive(false);

                originCamY = Camera.main.transform.position.y;

                // Shifts the camera straight up by camPosY. For example, a camera at y 1 with
                // camPosY 10 jumps to y 11.
                ProCamera2D.Instance.MoveCameraInstantlyToPosition(Camera.main.transform.position + Vector3.up * camPosY);
                ProCamera2D.Instance.AddCameraTarget(boss.transform, 0.7f, 0, 0, default);
                // Clears the horizontal offset on the first camera target; the return handler sets
                // it back to 3.
                ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = 0;

                Camera.main.orthographicSize = 6.5f;
                camOption.UseNumericBoundaries = true;
                camOption.enabled = true;

                StageUI.instance.EnableBoss(boss);

                boss.StartBattle();

                OnEnterJungle?.Invoke();
            };

            // 스테이지로 돌아감
            goStage.OnEvent += champion =>
            {
                // Drops the champion back at the entry portal's position, which stays inactive
                // after entry.
                champion.transform.position = goJungle.transform.position;

                ProCamera2D.Instance.RemoveCameraTarget(boss.transform, 0);

                Camera.main.orthographicSize = 6.5f;
                // Keeps the current X and restores only the Y saved on entry, then turns the
                // boundaries off.
                ProCamera2D.Instance.MoveCameraInstantlyToPosition(new Vector2(Camera.main.transform.position.x, originCamY));
                ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = 3;
                camOption.enabled = false;

                goStage.gameObject.SetActive(false);

                OnExitJungle?.Invoke();
            };
        }

        // 정글몹 클리어 시
        private void Clear()
        {
            AudioManager.PlaySound("clear");
            AudioManager.PlayMusic(originMusic, 1.5f);

            // 코인 생성
            GeneratingCoin();

            //보석 생성
            int count = 1;
            for (int i = 0; i < count; i++)
            {
                FloatingObject gem = FloatingObject.Generate(FloatingObject.Type.Gem);
                // With int arguments, Random.Range takes its integer overload with an exclusive
                // max, so each offset is -2, -1, 0 or 1. The gem lands 1 to 4 units above the boss
                // vertically and -2 to 1 horizontally; for example, randX -1 and randY 0 give boss
                // + (-1, 3).
                float randX = Random.Range(-2, 2);
                float randY = Random.Range(-2, 2);
                gem.transform.position = boss.GetPosition() + new Vector2(randX, randY + 3);
            }

            //포션 생성
            FloatingObject potion = FloatingObject.Generate(FloatingObject.Type.Potion);
            // Same integer ranges as the gem, so the potion also lands within the -2..1 by 1..4
            // box around the boss.
            float randx = Random.Range(-2, 2);
            float randy = Random.Range(-2, 2);
            potion.transform.position = boss.GetPosition() + new Vector2(randx, randy + 3);

            goStage.gameObject.SetActive(true);

            OnClear?.Invoke();
        }

        // 코인 생성
        private void GeneratingCoin()
        {
            // The coin count comes from the current stage tier, for example Gold gives 50. A tier
            // missing from this table makes the indexer below throw KeyNotFoundException.
            Dictionary<Tier, int> coinCounts = new Dictionary<Tier, int>()
        {
            { Tier.Bronze, 15 },
            { Tier.Silver, 30 },
            { Tier.Gold, 50 },
            { Tier.Platinum, 150 },
            { Tier.Diamond, 300 },
            { Tier.Master, 500 },
            { Tier.Challenger, 500 }
        };

            int coinCount = coinCounts[StageManager.tier];

            float range = 9.1f; // 지면을 뚫고 생성되지 않도록 거리 조절
            float duration = 0.5f;
            int tryCountLimit = 1000; // 비현실적이지만 무한 루프가 발생되었을 때를 방지하기 위해 체크

            // Each pass picks a random end point in a ±9.1 square around the boss and rejects it
            // while a line to it crosses BlockingGround. tryCountLimit drops on every pass,
            // accepted ones included, so it caps the whole loop at about 1000 tries. Once it runs
            // out, every remaining coin spawns even along blocked lines.
            while (coinCount > 0)
            {
                --tryCountLimit;
                Vector3 originPos = boss.GetPosition();
                // The 0.5 z offset does not affect the Linecast, which converts both points to
                // Vector2.
                Vector3 endPos = originPos + new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0.5f);

                // 제대로 생성되는 중심 지점인지 체크
                var ray = Physics2D.Linecast(originPos, endPos, Layer.BlockingGround);

                if (ray && tryCountLimit > 0)
                {
                    continue;
                }

                --coinCount;
                AudioManager.PlaySound("coin2");
                var coin = FloatingObject.Generate(FloatingObject.Type.Coin);
                // Each coin starts at the boss and tweens with DOTween to its end point over 0.5
                // seconds.
                coin.transform.position = originPos;
                coin.transform.DOMove(endPos, duration);
            }
        }
    }
}
