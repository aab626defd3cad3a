/*
 * Fires a row of explosions stepping forward from src along the owner's facing. During the
 * pre-delay, a row of warnings appears with the same count and timing. Tag-based activation then
 * walks the row, moving one hit box to each spot and activating it, and ends the skill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class Skill_BlueB : Skill
{
    [Header("Blue B")]
    [SerializeField] int count;
    [SerializeField] float timeInterval;
    [SerializeField] float distanceInterval;
    [SerializeField] Transform src;
    [SerializeField] Skill_AreaHit_Box hit;
    [SerializeField] ShakePreset sp_expSmall;
    [SerializeField] ShakePreset sp_gunShot;
    [SerializeField] AudioClip bombSound;
    [SerializeField] string warningName = "water";

    protected override void Awake()
    {
        base.Awake();
        OnPreDelay += Warn;
    }
    protected override void Active(Attack attack, TargetTags targetTags)
    {
        StartCoroutine(Attacking(attack, targetTags));
    }

    /// <summary>
    /// Target-based activation does nothing for this skill.
    /// </summary>
    protected override void Active(Attack attack, IHitableObject target)
    {
    }

    void Warn() => StartCoroutine(Warning());

    IEnumerator Warning()
    {
        var pos = src.position;

        for (int i = 0; i < count; i++)
        {
            EffectAnimator.Play(warningName, pos);
            // Each step uses the owner's current right vector, so the spots follow its facing;
            // with distanceInterval 2 and count 3, they are 0, 2 and 4 from src.
            pos += owner.transform.right * distanceInterval;

            yield return new WaitForSeconds(timeInterval);
        }
    }

    IEnumerator Attacking(Attack attack, TargetTags targetTags)
    {
        var pos = src.position;

        ProCamera2DShake.Instance.Shake(sp_expSmall);
        for (int i = 0; i < count; i++)
        {
            AudioManager.PlaySound(bombSound);

            EffectAnimator.Play("bl", pos);
            hit.transform.position = pos;
            hit.Active(attack, targetTags);
            pos += owner.transform.right * distanceInterval;

            ProCamera2DShake.Instance.Shake(sp_gunShot);

            yield return new WaitForSeconds(timeInterval);
        }

        ForceEnd();
    }
}
