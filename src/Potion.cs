/*
 * Heals a fraction of maximum health, truncated, so 0.33 of 150 heals 49.
 */
using System;
using UnityEngine;

public class Potion : Item
{
    [Range(0, 1)]
    [SerializeField]
    float hp;

    protected override void Active(Champion champion)
    {
        champion.Heal((int)(champion.maxHp * hp));
    }
}
