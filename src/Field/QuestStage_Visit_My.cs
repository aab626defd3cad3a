/*
 * Runs a defence quest in which the champion guards the ScareCrow my. After two seconds, the waves
 * in waveDatas spawn through the spawners, and each spawned monster is aimed at the scarecrow.
 * Then a boss is generated, introduced with a camera zoom and a dialog, and the stage clears when
 * it dies. The scarecrow's death calls Fail, which stops the wave coroutine, slows time and plays
 * a game-over sequence.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using Field;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Field
{
    public class QuestStage_Visit_My : QuestStage
    {
        [Header("Table")]
        [SerializeField] float waveInterval;
        [TableList]
        [SerializeField] List<WaveData> waveDatas;

        [Header("Field")]
        [SerializeField] ScareCrow my;
        [SerializeField] Spawner[] spanwers;
        [Range(0, 1)]
        [SerializeField] float genRate = 0.75f;

        [SerializeField] string bossId;
        [SerializeField] Transform bossPosition;

        [Header("UI")]
        [SerializeField] float gameOverDelay;
        [SerializeField] Image speechImage;
        [SerializeField] FloatingUI gameOverPanel;
        [SerializeField] Text myText;
        [SerializeField] CanvasGroup buttonPanel;
        [SerializeField] float textDuring;

        /// <summary>
        /// One wave: count rounds of spawning monsterId, with interval seconds after each round.
        /// </summary>
        [Serializable]
        public struct WaveData
        {
            public string monsterId;
            public int count;
            public float interval;
        }

        protected override Vector2 GetCameraInfluence()
        {
            return Vector2.zero;
        }

        protected override Vector2 GetCameraOffset()
        {
            return Vector2.zero;
        }

        protected override void Awake()
        {
            base.Awake();

            my.OnDead += Fail;
        }

        void Start()
        {
            StartCoroutine(Staging());

            BackgroundHandler.EnableJungle();
            StageUI.instance.EnableRightCharacter(my, SpriteStorage.GetChampionThumbNail("my"));
        }

        IEnumerator Staging()
        {
            yield return new WaitForSeconds(2f);

            // 몬스터 리소스 캐싱
            foreach (var m in waveDatas.Select(w => w.monsterId)) { Monster.Load(m); }

            // 스포너 초기화
            foreach (var s in spanwers)
            {
                // Subscribed once before any wave, so every monster these spawners produce targets
                // the scarecrow.
                s.OnSpawnMonster += monster => { monster.SetTarget(my); };
            }

            // 웨이브 타이밍이 시작됨
            for (int i = 0; i < waveDatas.Count; i++)
            {
                var data = waveDatas[i];

                for (int j = 0; j < data.count; j++)
                {
                    foreach (var s in spanwers)
                    {
                        // Each spawner rolls separately each round, so a round can spawn on none,
                        // some or all of them. With genRate 0.75, a roll of 0.8 skips that
                        // spawner. A wave with count 3 and interval 2, followed by waveInterval 5,
                        // takes 3×2+5 = 11 seconds of scaled time.
                        float rand = UnityEngine.Random.Range(0f, 1f);
                        // 스폰확률 만족 못하면 통과
                        if (genRate < rand)
                            continue;

                        s.SetObject(Spawner.Type.Monster, data.monsterId);
                        s.Visit();
                    }

                    yield return new WaitForSeconds(data.interval);
                }
                yield return new WaitForSeconds(waveInterval);
            }

            // 보스등장
            var boss = JungleMonster.Generate(bossId);
            boss.transform.position = bossPosition.position;
            // Turns the boss 180 degrees about the Y axis.
            boss.transform.rotation = Quaternion.Euler(0, 180, 0);

            // Both callbacks go to Zoom.Do. The first pauses behind the boss dialog, starts the
            // boss's battle and adds it as a camera target. The second builds its HP bar.
            Zoom.Do(boss.transform.position, 0.7f, 4f, 1f, 0.5f,
                () =>
                {
                    Pause();
                    SpeechDialog.FloatScript("quest_106", Resume);
                    boss.StartBattle();

                    // Sets the first camera target's horizontal influence to 1 before the boss
                    // joins as a second target with full influence on both axes.
                    ProCamera2D.Instance.CameraTargets[0].TargetInfluenceH = 1;
                    ProCamera2D.Instance.AddCameraTarget(boss.transform, 1, 1, 0, Vector2.zero);
                },
                () =>
                {
                    HPBar.Generate(boss);
                });

            boss.AddTarget(champion);
            boss.AddTarget(my);
            // Checks every frame until the boss dies. If the scarecrow dies first, Fail's
            // StopAllCoroutines ends this wait, so Clear is not reached.
            yield return new WaitUntil(() => boss.isDead);

            Clear();
        }

        [Button]
        void Fail()
        {
            // Stopping coroutines halts further waves and the boss wait.
            StopAllCoroutines();
            AudioManager.PlayMusic("bgm_fail", 1.5f);
            // Slows the scene to a tenth of normal speed behind the game-over panel.
            Time.timeScale = .1f;
            // Text and buttons are blanked first so the sequence can reveal them in order.
            myText.text = string.Empty;
            buttonPanel.alpha = 0;
            gameOverPanel.Float();
            speechImage.Fade(0);

            Debug.LogError("이후에 번역테이블로 세팅");
            var sequence = DOTween.Sequence();
            sequence.AppendInterval(gameOverDelay);
            sequence.Append(speechImage.DOFade(1, 1));
            sequence.Append(myText.DOText("나 마스터이는 너에게 매우 실망했다.", textDuring));
            // SetUpdate(true) applies to the whole sequence, because Append returns it, so the
            // delay, fades and typing run on unscaled time despite the 0.1 time scale.
            sequence.Append(buttonPanel.DOFade(1, 1))
                    .SetUpdate(true);
        }

        [Button]
        void Spawn()
        {
            foreach (var s in spanwers)
            {
                s.Visit();
            }
        }
    }
}
