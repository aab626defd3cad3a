/*
 * Casts both spells, waits delay seconds, then loops forever firing bursts of three shots, first
 * from bottom and then from top, moving each bullet up or down by shortDisatnce. The loop stops
 * only when OnAfterDelay stops the stored coroutine and both spells.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Skill_Dragon_B : Skill
{
    [SerializeField] float shortDisatnce;
    [SerializeField] float shortInterval;
    [SerializeField] float longInterval;

    [SerializeField] Spell_DR_A top;
    [SerializeField] Spell_DR_A bottom;

    [SerializeField] AudioClip fireSound;

    /// <summary>
    /// Only the latest coroutine is kept, and it is the one OnAfterDelay stops.
    /// </summary>
    Coroutine firing;

    protected override void Awake()
    {
        base.Awake();
        OnAfterDelay += () =>
        {
            StopCoroutine(firing);
            top.Stop();
            bottom.Stop();
        };
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        firing = StartCoroutine(Firing(attack, targetTags));
    }

    [SerializeField] float delay = 1.5f;

    IEnumerator Firing(Attack attack, TargetTags targetTags)
    {
        top.Cast();
        bottom.Cast();

        yield return new WaitForSeconds(delay);

        // Each cycle fires bottom shots offset down, up, down, then top shots offset up, down, up.
        // shortInterval separates shots within a burst and longInterval follows each burst. With
        // shortInterval 0.2 and longInterval 1, one cycle takes 2.8 seconds.
        while (true)
        {
            AudioManager.PlaySound(fireSound);
            var bullet = bottom.Shoot(attack, targetTags);
            // new Vector3(0, -shortDisatnce) is the same offset as Vector3.down * shortDisatnce,
            // used below.
            bullet.transform.position += new Vector3(0, -shortDisatnce);

            yield return new WaitForSeconds(shortInterval);

            AudioManager.PlaySound(fireSound);
            bullet = bottom.Shoot(attack, targetTags);
            bullet.transform.position += new Vector3(0, shortDisatnce);

            yield return new WaitForSeconds(shortInterval);

            AudioManager.PlaySound(fireSound);
            bullet = bottom.Shoot(attack, targetTags);
            bullet.transform.position += Vector3.down * shortDisatnce;

            yield return new WaitForSeconds(longInterval);

            AudioManager.PlaySound(fireSound);
            bullet = top.Shoot(attack, targetTags);
            bullet.transform.position += Vector3.up * shortDisatnce;


            yield return new WaitForSeconds(shortInterval);

            AudioManager.PlaySound(fireSound);
            bullet = top.Shoot(attack, targetTags);
            bullet.transform.position += Vector3.down * shortDisatnce;

            yield return new WaitForSeconds(shortInterval);

            AudioManager.PlaySound(fireSound);
            bullet = top.Shoot(attack, targetTags);
            bullet.transform.position += Vector3.up * shortDisatnce;

            yield return new WaitForSeconds(longInterval);
        }
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }
}
