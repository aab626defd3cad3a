/*
 * Casts one spell, waits castingTime, then shoots every shootInterval seconds. The firing loop
 * runs until OnAfterDelay stops the stored coroutine and the spell.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Skill_Dragon_C : Skill
{
    [SerializeField] float castingTime = 1;
    [SerializeField] float shootInterval;
    [SerializeField] Spell_DR_A spell;

    Coroutine firing;

    protected override void Awake()
    {
        base.Awake();
        OnAfterDelay += () =>
        {
            StopCoroutine(firing);
            spell.Stop();
        };
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        firing = StartCoroutine(Firing(attack, targetTags));
    }

    IEnumerator Firing(Attack attack, TargetTags targetTags)
    {
        spell.Cast();
        yield return new WaitForSeconds(castingTime);

        while (true)
        {
            spell.Shoot(attack, targetTags);

            // An interval of 0 makes the loop shoot once per frame.
            yield return new WaitForSeconds(shootInterval);
        }
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }
}
