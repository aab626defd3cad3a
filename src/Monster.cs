/*
 * Base pooled enemy. `Load` and `Generate` fetch a prefab by id, register it with `Pooling` and
 * take an instance from the pool. Status comes from `statuses`, indexed by the stage tier, and is
 * reapplied on pool initialization. Pooling an instance triggers `Resurrection`. Each enable
 * refills HP, resets sight and the moving area, and starts two coroutines. `Updating` acquires,
 * loses and chases the champion a few times a second, and `Charging` charges every skill each
 * frame. `Dead` may drop coins, then plays an effect and deactivates the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

public class Monster : Character
{
    [SerializeField]
    bool aim;

    // Status
    [FoldoutGroup("Tier - Status")]
    [TableList]
    [SerializeField]
    List<Status> statuses;

    // Monster Information
    [Header("Monster")]
    [SerializeField]
    protected float sightRange;

    [SerializeField]
    float attackRange;

    [SerializeField]
    float movingRange;

    [ShowInInspector]
    protected Character target;

    protected Rigidbody2D rb;
    Skill[] skills;

    [Title("Coin Bomb")]
    [SerializeField]
    bool useCoinBomb;

    [EnableIf("useCoinBomb")]
    [SerializeField]
    float coinBombRate;

    [EnableIf("useCoinBomb")]
    [SerializeField]
    Dictionary<Tier, int> coinBombCount;

    [ShowInInspector, ReadOnly]
    float sight;

    /// <summary>
    /// A null area means movement is unrestricted. When an area is set, the champion standing
    /// inside it alerts the monster, and steps that would leave it are refused.
    /// </summary>
    Rect? movingArea = null;

    // Factory Method
    public static Monster Load(string monsterId)
    {
        var monster = MonsterTable.GetMonsterPrefab(monsterId);

        // The prefab is registered with the pool before any instance is requested, so `Generate`
        // can draw from it.
        Pooling.TryAddPrefab(monster, 10);

        return monster;
    }

    public static Monster Generate(string monsterId)
    {
        var monster = Load(monsterId);

        return Pooling.GetPooledObject(monster);
    }

    /// <summary>
    /// Point 0.6 units above the pivot, used to place the death effect.
    /// </summary>
    Vector3 center => transform.position + Vector3.up * 0.6f;

    // Initializing
    protected override void Awake()
    {
        base.Awake();

        rb = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<MonsterAnimator>();

        // Pool initialization reapplies the tier status and clears the target. Taking an instance
        // from the pool runs `Resurrection`.
        GetComponent<PoolableComponent>().OnInitialize += InitStatus;
        GetComponent<PoolableComponent>().OnPooled += Resurrection;

        InitStatus();
    }

    public void SetSight(float sight)
    {
        this.sight = sight;
    }

    public void SetMovingArea(Rect? movingArea)
    {
        this.movingArea = movingArea;
    }

    protected override void Start()
    {
        base.Start();

        skills = GetComponentsInChildren<Skill>();
    }

    void InitStatus()
    {
        target = null;
        InitStatus(Field.Stage.tier);
    }

    /// <summary>
    /// Tiers count from 1, so tier 1 reads `statuses[0]`. The list needs an entry for every tier
    /// value the stage can have.
    /// </summary>
    void InitStatus(Tier tier)
    {
        // For Balancing
        var status = statuses[(int)tier - 1];
        InitStatus(status);
    }

    public override void Resurrection()
    {
        base.Resurrection();

        gameObject.SetActive(true);
        FacingLeft();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // HP is refilled on every enable, including reuse from the pool.
        hp.v = maxHp.v;

        // Lazy Initialization
        if (skills == null)
            skills = GetComponentsInChildren<Skill>();

        // `sight` goes back to `sightRange` on each enable. `SetSight` overrides and `Buff_Sight`
        // changes last only until the next enable.
        SetSight(sightRange);
        SetMovingArea(null);

        // On the first enable `OnEnable` runs before `Start`, so `skills` is filled above before
        // `Charging` reads it.
        StartCoroutine(Updating());
        StartCoroutine(Charging());
    }

    IEnumerator Updating()
    {
        // The random offset is drawn once per coroutine, giving each monster a fixed period
        // between 0.1 and 0.15 seconds so the monsters do not all update together.
        var time = new WaitForSeconds(0.1f + UnityEngine.Random.Range(0f, 0.05f));

        while (true)
        {
            yield return time;

            var champion = Field.StageManager.champion;

            var dir = champion.GetPosition() - GetPosition();

            // The default `Rect` is only a placeholder. Every use is guarded by `movingArea`
            // having a value.
            var area = movingArea ?? default(Rect);

            if (target == null)
            {
                // Acquisition compares only horizontal distance. A champion far above or below
                // still counts if `dx` is within `sight`.
                if (Mathf.Abs(dir.x) < sight)
                {
                    target = champion;
                }

                if (movingArea.HasValue && area.Contains(champion.GetPosition()))
                {
                    target = champion;
                }
            }

            // The target is dropped beyond the square root of 3 times `sight`, whether or not it
            // was just acquired. For example, with sight 5 it is dropped beyond about 8.66 units.
            if (sight * sight * 3 < dir.sqrMagnitude)
            {
                target = null;
                Stop();
            }

            if (target == null) continue;

            if (dir.x < 0f)
                FacingLeft();

            if (0 < dir.x)
                FacingRight();

            // If skill A starts, movement is skipped for this tick. With `aim` on, the target is
            // passed to the skill.
            if (InAttackRange(target))
                if (aim ? SkillA(target) : SkillA())
                    continue;

            // The monster only moves when farther than `movingRange`. Inside an area, it first
            // probes a point 0.3 units toward the champion and stops instead of stepping out.
            if (!InRange(target, movingRange))
            {
                if (movingArea != null)
                {
                    var pos = GetPosition() + dir.normalized * 0.3f;

                    if (!area.Contains(pos, true))
                    {
                        Stop();
                        continue;
                    }
                }

                MoveTo(target);
            }
        }
    }

    IEnumerator Charging()
    {
        while (true)
        {
            // Charges every skill once per frame, each with that frame's delta.
            for (int i = 0; i < skills.Length; i++)
                skills[i].Charge(Time.deltaTime);

            // Yields once per frame, so each skill gets that frame's `Time.deltaTime`.
            yield return new WaitForEndOfFrame();
        }
    }

    protected bool InRange(Character target, float range)
    {
        // Compares squared distances, with a strict bound. A target exactly at `range` is out of
        // range.
        return (target.GetPosition() - GetPosition()).sqrMagnitude < range * range;
    }

    protected bool InAttackRange(Character target)
    {
        return InRange(target, attackRange);
    }

    /// <summary>
    /// Plays `bombCount` "pang" effects 0.1 seconds apart. Each is offset by 0 to 2 units up and to
    /// the right of the monster.
    /// </summary>
    IEnumerator CoinGenerating(int bombCount)
    {
        for (int i = 1; i <= bombCount; i++)
        {
            var randV = new Vector2(
                UnityEngine.Random.Range(0f, 2f),
                UnityEngine.Random.Range(0f, 2f)
            );

            EffectAnimator.Play("pang", GetPosition() + randV, Vector3.one * 3);
            AudioManager.PlaySound("pang");

            yield return new WaitForSeconds(0.1f);
        }
    }

    public override bool Dead()
    {
        if (!base.Dead()) return false;

        if (useCoinBomb)
        {
            // For example, a `coinBombRate` of 0.3 gives a 30% chance. `coinBombCount` must hold a
            // key for the current stage tier.
            var f = UnityEngine.Random.Range(0f, 1f);

            if (f < coinBombRate)
            {
                Field.CoinBomb.GenerateCoin(GetPosition(), coinBombCount[Field.StageManager.tier], 5f);
                // Run through `Coroutiner` because this object is deactivated just below, which
                // would stop its own coroutines.
                Coroutiner.Start(CoinGenerating(6));
            }
        }

        EffectAnimator.Play("pang", center, transform.lossyScale);
        gameObject.SetActive(false);

        return true;
    }

    public void SetTarget(Character target)
    {
        this.target = target;
    }

    public override bool Hited(Attack attack)
    {
        if (!base.Hited(attack))
            return false;

        // A successful hit makes the attacker the target even outside sight range.
        target = attack.owner;

        return true;
    }

    public void Buff_Sight(float rate)
    {
        // Multiplies and compounds; for example, 6 × 1.5 gives 9. `Updating` only sees the new
        // value after the next enable copies it into `sight`.
        sightRange *= rate;
    }

    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(GetPosition(), attackRange);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(GetPosition(), sightRange);

        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere(GetPosition(), movingRange);
    }
}
