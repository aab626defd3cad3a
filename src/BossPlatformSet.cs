/*
 * Runs the boss stage. In Start it finds the boss among its children, ties the boss's death to the
 * clear sequence, and ties the end of the boss event to starting the fight. When the event ends,
 * the boss starts battling, the left wall is switched on and OnEnterChampion is raised. When the
 * boss dies, Clearing raises OnClear, plays explosions, flies gems to the champion, then slows
 * time and eases it back.
 */
using System;
using System.Collections;
using DarkTonic.MasterAudio;
using Field;
using UnityEngine;
using DG.Tweening;

public class BossPlatformSet : PlatformSet
{
    public event Action OnClear;
    public event Action OnEnterChampion;
    [SerializeField] BossEvent bossEvent;

    [SerializeField] private GameObject leftWall;

    public JungleMonster boss { get; private set; }

    bool isEntered=false;
	// Use this for initialization
	void Start () {
		// GetComponentInChildren returns the first JungleMonster below this object, and the
		// subscriptions right after it need that boss to be present.
		boss= GetComponentInChildren<JungleMonster>();
        boss.OnDead += Clear;

        bossEvent.OnEndEvent += () =>
        {
            boss.StartBattle();
            leftWall.gameObject.SetActive(true);
            if (OnEnterChampion != null)
                OnEnterChampion();
        };
	}

    void Clear()
    {
        StartCoroutine(Clearing());
    }

    IEnumerator Clearing()
    {
        if (OnClear != null)
            OnClear();

        // Three bursts at scales 7, 10 and 20 play on the same spot, followed by three bomb sounds
        // 0.1 seconds apart.
        EffectAnimator.Play("pang", boss.GetPosition(), new Vector3(7, 7, 7));
        EffectAnimator.Play("pang", boss.GetPosition(), new Vector3(10, 10, 10));
        EffectAnimator.Play("pang", boss.GetPosition(), new Vector3(20, 20, 20));
        AudioManager.PlaySound("bomb");
        yield return new WaitForSeconds(0.1f);
        AudioManager.PlaySound("bomb");
        yield return new WaitForSeconds(0.1f);
        AudioManager.PlaySound("bomb");

        var gemCount = 2;

        for (int i = 0; i < gemCount; i++)
        {
            Gem gem = Instantiate(ItemTable.GetGem());
            gem.transform.position = boss.GetPosition();

            // The end point is the champion's position when the tween starts, so each gem flies to
            // that fixed spot over one second.
            DOTween.To(() => gem.transform.position, v => gem.transform.position = v,
                StageManager.champion.GetPosition(), 1.0f);
            yield return new WaitForSeconds(0.1f);
        }

        // Time first drops to 0.05, then rises in ten steps of 0.1 back to 1.0. Each wait is 0.3
        // times the new scale in scaled time, so about 0.3 real seconds per step and about 3.3
        // seconds in all.
        Time.timeScale=0.05f;
        yield return new WaitForSeconds(0.3f*Time.timeScale);
        for (int i = 1; i <= 10; i++)
        {
            Time.timeScale = 0.1f*i;
            yield return new WaitForSeconds(0.3f*Time.timeScale);
        }
    }
}
