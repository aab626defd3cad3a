/*
 * Alternates shots between a left and a right spell while a set of fire areas is shown. The
 * pre-delay hook casts both spells. Active then shows the fire areas, waits castDelay and fires
 * shootCount shots starting with left. It then stops both spells, ends the skill and hides the
 * areas again. OnEnable hides the areas so each use starts with them off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_Red_Meteor2 : Skill
{
    [SerializeField]
    private Spell_DR_A left;
    [SerializeField]
    private Spell_DR_A right;
    [SerializeField]
    private GameObject[] fireAreas;
    [SerializeField]
    private float castDelay;
    [SerializeField]
    private float shootInterval;
    [SerializeField]
    private int shootCount;
    
    protected override void Awake()
    {
        base.Awake();
        OnPreDelay += () => 
        {
            left.Cast();
            right.Cast();
        };
    }
    private void OnEnable()
    {
        foreach (var fireArea in fireAreas)
            fireArea.gameObject.SetActive(false);
        
    }
    protected override void Active(Attack attack, IHitableObject target)
    {
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        StartCoroutine(Shooting(attack, targetTags));
    }
    private IEnumerator Shooting(Attack attack, TargetTags targetTags)
    {
        foreach (var fireArea in fireAreas)
            fireArea.gameObject.SetActive(true);

        yield return new WaitForSeconds(castDelay);
        for(var i = 0; i < shootCount; i++)
        {
            // Even shots use left and odd shots use right. For example, shootCount 5 gives three
            // left shots and two right shots.
            Spell_DR_A spell = i % 2 == 0 ? left : right;
            spell.Shoot(attack, targetTags);
            yield return new WaitForSeconds(shootInterval);
        }
        left.Stop();
        right.Stop();
        ForceEnd();

        foreach (var fireArea in fireAreas)
            fireArea.gameObject.SetActive(false);
    }
}
