/*
 * A bullet that spawns dust effects at random rotations while it is active, and detonates a
 * `Bullet_Explosion`. On a hit that leaves the target alive, the bullet disables itself. A hit
 * that kills the target fires the bomb once with one sound and leaves the bullet running.
 */
using System;
using UniRx;
using UnityEngine;

[Serializable]
public class Bullet_JX_U : Bullet
{
    [Header("GetEffectNames")]
    [SerializeField]
    string dustEffectName;

    [SerializeField]
    Bullet_Explosion bomb;

    float atDust;

    [SerializeField]
    float dustInterval = 0.1f;

    void Awake()
    {
        // The interval is read once here, so later changes to `dustInterval` have no effect. Ticks
        // are skipped while the object is inactive. `AddTo(this)` ends the subscription when the
        // component is destroyed.
        Observable.Interval(TimeSpan.FromSeconds(dustInterval))
            .Where(_ => gameObject.activeInHierarchy)
            .Subscribe(_ =>
            {
                var effect = EffectAnimator.Play(dustEffectName, transform.position);
                effect.transform.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));
            }).AddTo(this);

        OnHit += target =>
        {
            if (!target.IsDead())
            {
                Disable();
                return;
            }

            bomb.Active();
            AudioManager.PlaySound("bomb");
        };
    }

    public override void Disable()
    {
        base.Disable();

        bomb.Active();

        // Three "bomb" sounds play, at 0, 0.05 and 0.1 seconds.
        BombSound();
        Invoke("BombSound", 0.05f);
        Invoke("BombSound", 0.1f);
    }

    void BombSound()
    {
        AudioManager.PlaySound("bomb");
    }
}
