using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Base of every fighter: status, hp, movement through the child Foot, skills gated by the
/// attacking list, hits with invincibility by key, death and resurrection.
/// </summary>
public class Character : SerializedMonoBehaviour, IHitableObject
{
    public enum Facing { Left, Right }

    [Header("Character")]
    [SerializeField]
    string m_id;
    [SerializeField]
    protected Status status;
    [SerializeField]
    protected Skill skillA;

    protected Color damagedTextColor = Color.white;

    public string id { get { return m_id; } }
    public CharacterAnimator animator { get; protected set; }
    public Foot foot { get; private set; }
    public UpdatableInt hp { get; protected set; }
    public UpdatableInt maxHp { get; protected set; }
    public float damage { get; protected set; }
    public bool isDead { get; private set; }

    /// <summary>
    /// Skills keeping this character busy. A skill may be listed once per activation, so each
    /// Remove takes back one Add.
    /// </summary>
    public List<Skill> attacking { get; } = new List<Skill>();
    public bool isAttacking => attacking.Count > 0;

    // Foot faces left by turning the body 180 degrees on Y, which points the right axis left.
    public Facing facing => transform.right.x < 0 ? Facing.Left : Facing.Right;

    public event Action OnDamaged;
    public event Action OnHealed;
    public event Action OnDead;
    /// <summary>
    /// Cleared after it fires, so handlers of a pooled character's last life do not run again.
    /// </summary>
    public event Action OnDeadOnce;
    public event Action<Character> OnDeadSelf;
    public event Action<IHitableObject> OnKill;

    HashSet<object> invinsibleKeys = new HashSet<object>();
    HitableBody[] bodies;

    protected virtual void Awake()
    {
        foot = GetComponentInChildren<Foot>();
        bodies = GetComponentsInChildren<HitableBody>(true);
        // A lambda, because Champion swaps the animator when the skin changes.
        foot.OnGround += () => animator.Ground();
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Pooled characters come back through here: skills cut short by the last deactivation no
    /// longer hold the character, and a dead one lives again.
    /// </summary>
    protected virtual void OnEnable()
    {
        attacking.Clear();
        if (!isDead)
            return;
        isDead = false;
        SetBodies(true);
    }

    protected virtual void OnDrawGizmosSelected()
    {
    }

    /// <summary>
    /// hp and maxHp are created on the first call and set in place afterwards, so their
    /// subscribers stay attached. Jumping is turned on only for a status with a jump speed.
    /// </summary>
    protected virtual void InitStatus(Status status)
    {
        this.status = status;
        if (maxHp == null)
            maxHp = new UpdatableInt(status.maxHp);
        else
            maxHp.v = status.maxHp;
        if (hp == null)
            hp = new UpdatableInt(status.maxHp);
        else
            hp.v = status.maxHp;
        damage = status.damage;
        SetSpeed(status.speed);
        foot.SetJumpSpeed(status.jumpSpeed);
        if (0 < status.jumpSpeed)
            foot.SetUseJump();
    }

    public Status GetStatus()
    {
        return status;
    }

    public void ForceSetStatus(Status status)
    {
        InitStatus(status);
    }

    #region IHitableObject
    public string GetId()
    {
        return id;
    }

    public bool IsDead()
    {
        return isDead;
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public Vector2 GetPosition()
    {
        return transform.position;
    }
    #endregion

    public void SetPosition(Vector2 position)
    {
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    #region Moving
    public virtual void MoveLeft()
    {
        foot.MoveLeft();
        animator.Move();
    }

    public virtual void MoveRight()
    {
        foot.MoveRight();
        animator.Move();
    }

    public virtual void FacingLeft()
    {
        foot.FacingLeft();
    }

    public virtual void FacingRight()
    {
        foot.FacingRight();
    }

    public void Stop()
    {
        foot.Stop();
        animator.Stop();
    }

    public virtual void Jump()
    {
        // Foot throws on a jump it cannot make, so the check comes first.
        if (!foot.CanJump())
            return;
        foot.Jump();
        animator.Jump();
    }

    /// <summary>
    /// Walks toward the target's x only.
    /// </summary>
    public void MoveTo(Character target)
    {
        if (target.GetPosition().x < GetPosition().x)
            MoveLeft();
        else
            MoveRight();
    }

    public void SetSpeed(float speed)
    {
        foot.SetSpeed(speed);
    }

    public void KnockBack(Vector2 force)
    {
        foot.KnockBack(force);
    }
    #endregion

    #region Skill
    public bool SkillA(IHitableObject target = null)
    {
        return SkillA(new Skill.Option(), target);
    }

    public virtual bool SkillA(Skill.Option option, IHitableObject target = null)
    {
        if (!ActiveSkill(skillA, option, target))
            return false;
        animator.Attack();
        return true;
    }

    public bool ActiveSkill(Skill skill, IHitableObject target = null)
    {
        return ActiveSkill(skill, new Skill.Option(), target);
    }

    /// <summary>
    /// A dead or busy character starts nothing. A skill with delays keeps the character busy
    /// until its OnEnd; a skill without any delay may start while busy and holds nothing.
    /// </summary>
    public virtual bool ActiveSkill(Skill skill, Skill.Option option, IHitableObject target = null)
    {
        if (isDead || !skill.CanActive())
            return false;

        if (skill.isNoDelay)
            return skill.Active(this, option, target);

        if (isAttacking)
            return false;

        attacking.Add(skill);
        option.OnEnd += () => attacking.Remove(skill);
        if (skill.Active(this, option, target))
            return true;

        attacking.Remove(skill);
        return false;
    }
    #endregion

    #region Combat
    /// <summary>
    /// Returns true for every hit that lands, the killing one included. The attacker's OnKill
    /// fires after this character's death.
    /// </summary>
    public virtual bool Hited(Attack attack)
    {
        if (isDead || 0 < invinsibleKeys.Count)
            return false;

        hp.v = Mathf.Max(0, hp.v - attack.damage);

        // The text starts at the top of the body.
        var top = bodies.Length == 0 ? 0f : bodies[0].top;
        DamageText.Float(attack.damage, (Vector3)GetPosition() + Vector3.up * top, damagedTextColor);
        animator.Hited();

        OnDamaged?.Invoke();
        attack.OnHit?.Invoke(this);

        if (0 < hp.v)
            return true;

        Dead();
        attack.OnKill?.Invoke(this);
        if (attack.owner != null)
            attack.owner.OnKill?.Invoke(this);

        return true;
    }

    public virtual void Heal(int hp)
    {
        if (isDead)
            return;
        this.hp.v = Mathf.Min(this.hp.v + hp, maxHp.v);
        OnHealed?.Invoke();
    }

    /// <summary>
    /// Keys are kept as a set, so adding one key twice needs only one removal. Any key left makes
    /// the character invincible.
    /// </summary>
    public void Invinsible(bool flag, object key)
    {
        if (flag)
            invinsibleKeys.Add(key);
        else
            invinsibleKeys.Remove(key);
        animator.Invinsible(0 < invinsibleKeys.Count);
    }

    public virtual bool Dead()
    {
        if (isDead)
            return false;

        isDead = true;
        Stop();
        SetBodies(false);
        animator.Dead();

        OnDead?.Invoke();
        OnDeadSelf?.Invoke(this);
        var once = OnDeadOnce;
        OnDeadOnce = null;
        once?.Invoke();

        return true;
    }

    public virtual void Resurrection()
    {
        isDead = false;
        hp.v = maxHp.v;
        SetBodies(true);
    }

    void SetBodies(bool flag)
    {
        foreach (var body in bodies)
            body.Active(flag);
    }
    #endregion
}
