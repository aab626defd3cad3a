/*
 * Sets up a tier-dependent dragon and picks its attacks. Start applies the skin named for the
 * current tier, swaps every child shooter to water bullets for the water skin, and mutes the
 * flying sounds; the first AI call unmutes them. AI then walks a priority list in which higher
 * tiers unlock more skills before the basic attack.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class Dragon : JungleMonster
{
    [SerializeField] Skill_Dragon_B skillB;
    [SerializeField] Skill skillC;
    [SerializeField] Skill_Shoot skillD;
    [SerializeField] Skill_Repeat skillE;
    [SerializeField] Skill_Multy skillF;
    [SerializeField] Skill_Multy skillF2;

    [SerializeField] Dictionary<Tier, string> skinNames;

    [SerializeField] Shooter large;
    [SerializeField] Shooter small;
    [SerializeField] Bullet waterBullet;
    [SerializeField] Bullet waterBulletLarge;
    [SerializeField] Bullet waterBulletSmall;


    [Header("Flying")]
    PlaySoundOnce[] flyingSounds;

    protected override void Start()
    {
        base.Start();
        // skinNames must hold an entry for the current tier, or the dictionary lookup throws.
        var skinName = skinNames[tier];
        ((MonsterAnimator)animator).SetSkin(skinName);

        if (skinName == "water")
        {
            var shooters = GetComponentsInChildren<Shooter>();

            foreach (var shooter in shooters)
            {
                // The large and small shooters get their sized water bullets, and every other
                // shooter gets the regular water bullet.
                if(shooter == large)
                    shooter.bulletPrefab = waterBulletLarge;
                else if(shooter == small)
                    shooter.bulletPrefab = waterBulletSmall;
                else
                    shooter.bulletPrefab = waterBullet;
            }
        }

        flyingSounds = GetComponentsInChildren<PlaySoundOnce>();
        flyingSounds.ForEach(s => s.isEnabled = false);
    }

    bool aiInit = false;
    protected override void AI()
    {
        // AI is only called from the battle loop, so the flying sounds stay silent until the
        // battle starts.
        if(!aiInit)
        {
            flyingSounds.ForEach(s => s.isEnabled = true);
            aiInit = true;
        }

        if (ActiveSkill(skillB, null))
            return;

        if (tier < Tier.Perfect)
        {
            SkillA(null);
            return;
        }

        if (ActiveSkill(skillC, null))
            return;

        if (ActiveSkill(skillD, null))
            return;

        if (ActiveSkill(skillF2, null))
            return;

        if (tier < Tier.Immortal)
        {
            SkillA(null);
            return;
        }

        if (ActiveSkill(skillF, null))
            return;

        if (ActiveSkill(skillE, target))
            return;

        SkillA(null);
    }
}
