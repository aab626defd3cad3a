/*
 * A boss room built on CellGroup. Initialize spawns the boss under bossPosition and hides it, so
 * it must run before See. See shows the boss and wires the BossEvent. Zoom plays a growl and calls
 * CellGroup's empty Visit, not the music override. The end of the event starts the battle, raises
 * the left wall, removes the heal area and raises OnEnterChampion. On the boss's death, Clear
 * fades the music and runs a celebration that clears projectiles, scatters coins by tier and sends
 * gems toward the champion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Field
{
    public class CellGroup_Boss : CellGroup
    {
        public event Action OnClear;
        public event Action OnEnterChampion;
        
        [SerializeField] private GameObject leftWall;
        [SerializeField] private GameObject healArea;
        [SerializeField] private Transform bossPosition;
        
        public JungleMonster boss { get; private set; }
        
        private bool isEntered;

        private string _bossId;

        private AudioClip _music;

        public void Initialize(string bossId, AudioClip music)
        {
            _bossId = bossId;
            _music = music;

            boss = JungleMonster.Generate(_bossId);
            boss.transform.SetParent(bossPosition);
            boss.transform.localPosition = Vector3.zero;
            boss.gameObject.SetActive(false);
        }

        public override void See()
        {
            base.See();
            boss.gameObject.SetActive(true);
            boss.transform.localPosition = Vector3.zero;

            // See adds these handlers each time it runs, so calling it twice runs Clear and the
            // event handlers twice.
            boss.OnDead += Clear;

            var bossEvent = GetComponentInChildren<BossEvent>();
            bossEvent.OnZoom += () =>
            {
                AudioManager.PlaySound("boss_growl");
                // base.Visit here is CellGroup.Visit, so this step does not start _music.
                base.Visit();
            };
            bossEvent.OnEndEvent += () =>
            {
                boss.StartBattle();
                leftWall.gameObject.SetActive(true);
                healArea.gameObject.SetActive(false);

                OnEnterChampion.NotNullInvoke();
            };
        }

        public override void Visit()
        {
            base.Visit();

            AudioManager.PlayMusic(_music, 4);
        }

        private void Clear()
        {
            AudioManager.StopMusic(lerp: 1.5f);

            StartCoroutine(Clearing());
        }

        private IEnumerator Clearing()
        {
            OnClear.NotNullInvoke();
            RemoveBullet();

            Instantiate(Resources.Load("ef_fireCracker"), transform);
            CameraEffector.Play("fireCracker");
            AudioManager.PlaySound("ui.boss_clear");
            
            TimeManager.AddTimeScale(0.3f, removeAfter: 1);
            TimeManager.AddTimeScale(0.5f, removeAfter: 2);
            TimeManager.AddTimeScale(0.7f, removeAfter: 3);
            
            EffectAnimator.Play("pang", boss.GetPosition(), new Vector3(7,7,7));
            EffectAnimator.Play("pang", boss.GetPosition(), new Vector3(10,10,10));
            EffectAnimator.Play("pang", boss.GetPosition(), new Vector3(20,20,20));
            AudioManager.PlaySound("bomb");
            
            // The three bomb sounds play at about 0, 0.1 and 0.2 s.
            yield return new WaitForSeconds(0.1f);
            AudioManager.PlaySound("bomb");
            
            yield return new WaitForSeconds(0.1f);
            AudioManager.PlaySound("bomb");

            GeneratingCoin();

            // Gems spawn 0.1 s apart, and each gets its own flying coroutine.
            var gemCount = 2;
            for (var i = 0; i < gemCount; i++)
            {
                var gem = Instantiate(FieldObjectTable.GetFloatingObject(FloatingObject.Type.Gem));
                gem.transform.position = boss.GetPosition();

                StartCoroutine(GemFlying(gem));
                
                yield return new WaitForSeconds(0.1f);
            }
        }

        private void RemoveBullet()
        {
            // With a zero direction, the cast finds colliders within 30 units of the group. Only
            // hits tagged "Projectile" are disabled.
            var hits = Physics2D.CircleCastAll(transform.position, 30f, Vector2.zero, 1f, Attack.AttackLayerMask);

            for (var i = 0; i < hits.Length; i++)
            {
                var go = hits[i].collider.gameObject;

                if (go.tag != "Projectile")
                    continue;

                var bullet = go.GetComponent<Bullet>();
                bullet.Disable();
                EffectAnimator.Play("pang", bullet.transform.position);
            }
        }

        private IEnumerator GemFlying(FloatingObject gem)
        {
            var target = StageManager.champion;
            // This never ends by itself. Each frame the gem moves deltaTime of the remaining
            // distance; at 60 fps that is about 1.7%, so it slows as it nears the champion.
            while (true)
            {
                yield return new WaitForEndOfFrame();
                gem.transform.position = Vector3.Lerp(gem.transform.position, target.GetPosition(), 1 * Time.deltaTime);
            }
        }

        private void GeneratingCoin()
        {
            // The coin count is set by tier. A tier missing from this table makes the indexer
            // throw.
            var goldAmounts = new Dictionary<Tier, int>();
            goldAmounts[Tier.Bronze] = 15;
            goldAmounts[Tier.Silver] = 30;
            goldAmounts[Tier.Gold] = 50;
            goldAmounts[Tier.Platinum] = 150;
            goldAmounts[Tier.Diamond] = 300;
            goldAmounts[Tier.Master] = 500;
            goldAmounts[Tier.Challenger] = 500;

            var goldAmount = goldAmounts[StageManager.tier];

            
            var range = 9.1f;
            var duration = 0.5f;

            // A target whose line from the boss hits BlockingGround is retried. After 1000 tries
            // in total, every remaining coin is placed regardless.
            var maxLoop = 1000;
            while (0 < goldAmount)
            {
                maxLoop--;
                
                Vector3 pos = boss.GetPosition();
                // z is 0.5, but Linecast works on the 2D x and y only.
                var target = pos + new Vector3(UnityEngine.Random.Range(-range, range),
                                 UnityEngine.Random.Range(-range, range), 0.5f);

                var hit = Physics2D.Linecast(pos, target, Layer.BlockingGround);

                if (hit && 0 < maxLoop)
                    continue;

                goldAmount--;
                AudioManager.PlaySound("coin2");
                
                var coin = FloatingObject.Generate(FloatingObject.Type.Coin);
                coin.transform.position = pos;
                // Each coin starts at the boss and tweens to its target in 0.5 s.
                coin.transform.DOMove(target, duration);
            }
        }
    }
}
