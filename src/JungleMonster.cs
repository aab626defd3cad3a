/*
 * Base for boss monsters. Awake registers the instance as the static boss and loads stats for the
 * current tier. StartBattle gathers child skills and champions, then starts one coroutine that
 * charges skills each physics step and one that runs the subclass AI roughly every 0.3 seconds.
 * Skills and hits are refused until the battle starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

public abstract class JungleMonster : Character
{
    [TableList, SerializeField] List<Status> statuses;
    [Header("Jungle Monster"), SerializeField] float deadingTime = 0.5f;
    [SerializeField] AudioClip growlSound;

    public static JungleMonster boss { get; private set; } // 기본보스
    public static JungleMonster Generate(string bossId)
    {
        JungleMonster prefab = MonsterTable.GetBossPrefab(bossId);
        return Instantiate(prefab);
    }

    protected virtual void AI()
    {
        if (target != null)
            MoveTo(target);
    }

    protected List<Character> targets;
    /// <summary>
    /// Reads the first target, so callers must make sure the list is not empty.
    /// </summary>
    protected Character target {get {return targets[0];}}
    protected Tier tier { get { return Field.StageManager.tier; } }

    protected override void Awake()
    {
        base.Awake();
        targets = new List<Character>();
        animator = GetComponentInChildren<CharacterAnimator>();

        boss = this;

        // Tiers are numbered from 1, so statuses must be ordered by tier with one entry per tier.
        var status = statuses[(int)tier - 1];
        InitStatus(status);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        boss = this;
    }

    void OnDisable()
    {
        // Clears the static reference only if no other boss has replaced it.
        if(boss == this)
            boss = null;
    }

    public override bool ActiveSkill(Skill skill, Skill.Option option, IHitableObject target = null)
    {
        if (!startBattle)
            return false;

        return base.ActiveSkill(skill, option, target);
    }

    public void AddTarget(Character target)
    {
        targets.Add(target);
        // Dying targets remove themselves through OnDeadSelf; this method does not check for
        // duplicates.
        target.OnDeadSelf += RemoveTarget;
    }

    void RemoveTarget(Character target)
    {
        targets.Remove(target);
        target.OnDeadSelf -= RemoveTarget;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected bool InRangeTarget(float range)
    {
        return (GetPosition() - target.GetPosition()).sqrMagnitude < range * range;
    }

    protected void DrawCircle(Color color, float range)
    {
        Color tempColor = Gizmos.color;
        Gizmos.color = color;
        Gizmos.DrawWireSphere(GetPosition(), range);
        Gizmos.color = tempColor;
    }

    public string GetName()
    {
        return Translator.GetText(id);
    }

    public void Growl()
    {
        AudioManager.PlaySound(growlSound);
    }

    bool startBattle = false;
    Skill[] skills;

    [Button]
    public virtual void StartBattle()
    {
        // A second call does nothing, so targets and coroutines are not added twice.
        if (startBattle)
            return;

        skills = GetComponentsInChildren<Skill>();

        startBattle = true;

        foreach (Champion champion in FindObjectsOfType<Champion>())
            AddTarget(champion);

        StartCoroutine(Charging());
        StartCoroutine(Firing());
    }

    IEnumerator Firing()
    {
        yield return new WaitForSeconds(1.0f);
        while(true)
        {
            // While attacking, the loop just waits a frame and checks again.
            if (isAttacking)
                yield return new WaitForEndOfFrame();
            else
            {
                yield return new WaitForEndOfFrame();
                if (targets.Count == 0 || target == null)
                    continue;

                yield return new WaitForSeconds(0.3f);
                // The last target may have died during the wait.
                if (targets.Count == 0 || target == null)
                    continue;

                // The boss turns to face the target before the AI picks a skill.
                Vector2 dir = target.transform.position - transform.position;
                if (dir.x < 0)
                    FacingLeft();
                else
                    FacingRight();

                AI();
            }
        }
    }

    IEnumerator Charging()
    {
        while(true)
        {
            for (int i = 0; i < skills.Length; i++)
                skills[i].Charge(Time.deltaTime);

            yield return new WaitForFixedUpdate();
        }
    }

    public override bool Hited(Attack attack)
    {
        if (!startBattle)
            return false;

        if (!base.Hited(attack))
            return false;

        // The attacker becomes a target the first time it lands a hit.
        if (!targets.Contains(attack.owner))
            AddTarget(attack.owner);

        // A champion that lands the killing hit receives a random jungle buff for the current
        // tier.
        if(isDead && attack.owner is Champion)
        {
            (attack.owner as Champion).AddJungleBuff(
                JungleMonsterTable.GetRandomBuff(tier));
        }

        return true;
    }

    public override bool Dead()
    {
        if (!base.Dead())
            return false;

        // After the effect, sprites fade over deadingTime and the object is then deactivated,
        // which also clears the static boss through OnDisable.
        EffectAnimator.Play("pang", GetPosition(), Vector3.one * 15);
        foreach (var sr in GetComponentsInChildren<SpriteRenderer>())
            sr.DOFade(0, deadingTime);

        Action onFinished = () => { gameObject.SetActive(false); };
        StartCoroutine(onFinished.After(deadingTime));

        return true;
    }
}
