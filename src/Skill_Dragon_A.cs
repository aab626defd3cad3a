/*
 * Places a pooled Spell_DR_A at a randomly chosen bullet source and starts its cast. After
 * castingTime it plays the fire sound, shoots, and stops the spell. Start seeds the pool with 5
 * copies.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Dragon_A : Skill
{
    [Header("Dragon A")]
    [SerializeField] Transform[] bulletSources;
    [SerializeField] Spell_DR_A spellPrefab;
    [SerializeField] float castingTime;
    [SerializeField] AudioClip fireSound;

    void Start()
    {
        PoolingSystem.AddPool(spellPrefab, 5);
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        var bulletSource = bulletSources.Random().position;

        var spell = PoolingSystem.GetPooledObject<Spell_DR_A>(spellPrefab);
        spell.transform.position = bulletSource;
        spell.Cast();

        // The closure captures this activation's spell and attack, so overlapping activations each
        // fire their own spell.
        Action fireBullet = () =>
        {
            AudioManager.PlaySound(fireSound);
            spell.Shoot(attack, targetTags);
            spell.Stop();
        };

        StartCoroutine(Extension_Coroutine.After(fireBullet, castingTime));
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }
}
