/*
 * Self-destructing monster. When skill A starts, the sprite tints red over `redingTime` and
 * `firingSoundCount` random firing sounds play. When the skill ends, an explosion plays and the
 * monster dies. The tint is reset to white on enable and on resurrection.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Sapling : Monster
{
    [Header("Sapling")]
    [SerializeField]
    SpriteRenderer sr;

    [SerializeField]
    AudioClip[] bombSounds;

    [Header("Firing")]
    [SerializeField]
    float initialVolume;

    [SerializeField]
    float endVolume;

    [SerializeField]
    AudioClip[] firingSounds;

    [SerializeField]
    int firingSoundCount;

    [SerializeField]
    float firingInterval;

    Tweener reding;

    [SerializeField]
    float redingTime = 1f;

    public override void Resurrection()
    {
        base.Resurrection();

        // The tween is killed so a reused instance is not recoloured by a tween left over from its
        // last life.
        if (reding != null && reding.IsActive())
            reding.Kill();

        sr.color = Color.white;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (reding != null)
            reding.Kill();

        sr.color = Color.white;
    }

    public override bool SkillA(Skill.Option option, IHitableObject target = null)
    {
        // The caller's option is ignored. A fresh option carries the explosion as its `OnEnd`.
        if (skillA.Active(this, new Skill.Option()
        {
            OnEnd = () =>
            {
                EffectAnimator.Play("explosion", transform.position, Vector3.one * 3);
                AudioManager.PlaySound(bombSounds.Random());

                Dead();
            }
        }))
        {
            sr.color = Color.white;
            // Turns red over redingTime as a warning before the blast, only if the skill started.
            reding = sr.DOColor(Color.red, redingTime);

            StartCoroutine(Firing());
            return true;
        }

        return false;
    }

    IEnumerator Firing()
    {
        // Sounds are `firingInterval` apart. For example, 5 sounds at 0.2 seconds end at 0.8
        // seconds.
        for (var i = 0; i < firingSoundCount; i++)
        {
            AudioManager.PlaySound(firingSounds.Random());
            yield return new WaitForSeconds(firingInterval);
        }
    }
}
