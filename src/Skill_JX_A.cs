/*
 * Shoots through Skill_Shoot unchanged and adds no behaviour of its own.
 */
using UnityEngine;

public class Skill_JX_A : Skill_Shoot
{
}
