/*
 * Runs a range-based priority list: shoot whenever possible, melee or hard attack when the target
 * is in their ranges, dash, and otherwise close in until within moveRange.
 */
using UnityEngine;

public class GeonRyeong : JungleMonster
{
    [SerializeField] float attackRange;
    [SerializeField] float hardAttackRange;
    [SerializeField] float moveRange;

    [SerializeField] Skill hardAttack;
    [SerializeField] Skill_HG_Dash dash;
    [SerializeField] Skill_HG_C shoot;

    bool Attack() => ActiveSkill(skillA, null);
    bool HardAttack() => ActiveSkill(hardAttack, null);
    bool Dash() => ActiveSkill(dash, null);
    bool Shoot() => ActiveSkill(shoot, null);

    /// <summary>
    /// Draws the three ranges in the editor: green for moving, red for attack, magenta for hard
    /// attack.
    /// </summary>
    void OnDrawGizmos()
    {
        DrawCircle(Color.green, moveRange);
        DrawCircle(Color.red, attackRange);
        DrawCircle(Color.magenta, hardAttackRange);
    }

    protected override void AI()
    {
        if (Shoot())
            return;

        if (InRangeTarget(attackRange) && Attack())
            return;

        if (InRangeTarget(hardAttackRange) && HardAttack())
            return;

        if (Dash())
            return;

        // Inside moveRange with nothing fired, the monster stays where it is for this decision.
        if (!InRangeTarget(moveRange))
            MoveTo(target);
    }
}
