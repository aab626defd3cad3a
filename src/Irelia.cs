/*
 * Irelia's champion uses a Sight component for targets. The charged skill_B opens an ultimate
 * window; while it lasts, the basic attack becomes atk2 aimed at the nearest target, and each hit
 * charges skill_U. skill_U also needs a target and is aimed at the nearest one. Each frame, Update
 * places an aim marker on that target and kill marks over every target skill_U could finish.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class Irelia : Champion
{
    [Header("Irelia")]
    [SerializeField]
    private Sight sight;
    [SerializeField]
    private SpriteRenderer aim, killMarkPrefab;

    [SerializeField]
    private Vector2 markOffset;
    GameObjectPool<SpriteRenderer> killMarks;

    [SerializeField]
    private Skill atk2;
    [SerializeField] private float aimFade = 0.5f;
    
    private bool ultimating;

    /// <summary>
    /// The aim is detached so it can sit at world target positions, and OnDestroy removes it
    /// because it is no longer a child. The hidden prefab serves only as the pool template.
    /// </summary>
    protected override void Start() {
        base.Start();
        aim.transform.SetParent(null);
        killMarkPrefab.gameObject.SetActive(false);
        killMarks = new GameObjectPool<SpriteRenderer>(killMarkPrefab);
    }

    private void OnDestroy() {
        if (aim != null) Destroy(aim.gameObject);
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        // The atk2 gauge fills on every physics step alongside skillA.
        atk2.Charge(Time.fixedDeltaTime);
    }

    private void ChargeU(IHitableObject target) {
        skill_U.Charge();
    }
    /// <summary>
    /// During the window, a missing target makes the attack fail rather than fall back to the
    /// normal attack.
    /// </summary>
    public override bool SkillA(Skill.Option option, IHitableObject target = null) {
        if (ultimating) {
            if (!sight.hasTarget) return false;
            option.OnHit += ChargeU;
            return ActiveSkill(atk2, option, sight.nearest);
        }
        return base.SkillA(option, target);
    }

    public override bool SkillB(Skill.Option option, IHitableObject target = null) {
        ultimating = true;
        UltimateEffect();
        AdvScrollingBackground.Enable("Field.Background.Ionia");
        AdvScrollingBackground.Enable("Field.Background.Ionia Rocks");
        // The backgrounds and the ultimating flag reset when the skill's after-delay runs, or at
        // once when the skill does not start.
        System.Action reset = () => {
            AdvScrollingBackground.Disable("Field.Background.Ionia");
            AdvScrollingBackground.Disable("Field.Background.Ionia Rocks");
            ultimating = false;
        };
        option.OnAfterDelay += reset;
        var result = base.SkillB(option, target);
        if (!result) {
            reset();
            return false;
        }
        attacking.Remove(skill_B);
        return true;
    }

    public override bool SkillU(Skill.Option option, IHitableObject target = null) {

        if (!sight.hasTarget) return false;
        return base.SkillU(option, sight.nearest);
    }

    protected override void Update() {
        base.Update();
        // The aim shows only when there is a target and either the window is open or skill_U is
        // ready. It is fully opaque when skill_U can kill the nearest target's hp, and at aimFade
        // alpha (0.5 by default) otherwise.
        aim.enabled = sight.hasTarget && (ultimating || skill_U.CanActive());
        if (sight.hasTarget) {
            aim.transform.position = sight.nearest.GetPosition();
            var target = sight.nearest;
            aim.Fade(skill_U.CanKill(target.hp) ? 1f : aimFade);
        }

        // Every mark from the previous frame is hidden first. Then one pooled mark is taken for
        // each target skill_U can currently kill, offset by markOffset.
        foreach (var mark in killMarks.GetAllObjects()) {
            mark.gameObject.SetActive(false);
        }

        if (skill_U.CanActive()) {
            foreach (var target in sight.targets) {
                if (skill_U.CanKill(target.hp)) {
                    var mark = killMarks.GetPooledObject();
                    mark.transform.position = target.GetPosition() + markOffset;
                }
            }
        }
    }
}
