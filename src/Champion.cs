/*
 * Drives a player champion on top of Character. Upgrades, buffs and combo are turned into final
 * max HP, damage, cooltime and speed, and coins, gems, score and buff changes are reported through
 * events. Awake wires the BuffValue and combo updates to the Update* recalculations, and Start
 * applies them once and fills HP. Input arrives through PressAttack and ReleaseAttack: a press
 * fires the basic attack, holding while skill_B is ready walks ChargingState forward in
 * FixedUpdate, and releasing when Charged casts skill_B. Lock blocks movement, facing and skills
 * around death and resurrection, where FindNearGround picks the respawn platform.
 */
using System.Collections.Generic;

using System.Linq;

using UnityEngine;
using DG.Tweening;
using System;
using Sirenix.OdinInspector;
using CharacterController2D.Demos;
using Sirenix.Serialization;



public abstract class Champion : Character {
    /// <summary>
    /// Holds the buff totals per stat as fractions. The Update* methods use them as (1 + value)
    /// multipliers, except cooltime, which is summed with the upgrade. Awake subscribes to every
    /// field's change event except coin.
    /// </summary>
    public class BuffValue {
        public UpdatableFloat damage = new UpdatableFloat(0);
        public UpdatableFloat hp = new UpdatableFloat(0);
        public UpdatableFloat coin = new UpdatableFloat(0);
        public UpdatableFloat speed = new UpdatableFloat(0);
        public UpdatableFloat cooltime = new UpdatableFloat(0);
    }

    /// <summary>
    /// Describes the hold-to-charge steps for skill_B. PressAttack sets Wait; FixedUpdate moves to
    /// Charing after chargingDelay and to Charged after a further chargingTime. ReleaseAttack casts
    /// only from Charged and returns to None. With 0.1 and 0.4, the button must be held at least
    /// 0.5 seconds.
    /// </summary>
    private enum ChargingState { None, Wait, Charing, Charged }

    /// <summary>
    /// Holds the permanent upgrade fractions given to Generate. hp and damage are multiplied in as
    /// (1 + value), cooltime is added to the buff cooltime, and magnetic becomes the magnet radius.
    /// </summary>
    public struct UpgradeValue {
        public float hp;
        public float damage;
        public float cooltime;
        public float magnetic;
    }

    public event Action OnSkillB;
    public event Action OnSkillU;
    public event Action OnAcquireGem;
    public event Action OnAcquireCoin;
    public event Action OnUpdatePosionItem;
    public event Action<int> OnAcquireScore;
    public event Action<Buff> OnAddJungleBuff;
    public event Action<Buff> OnAddBuff;
    public event Action<Buff> OnRemoveBuff;
    public event Action OnUpdateMaxHp;


    [Header("Champion")]
    [ValueDropdown("GetSkinIds")]
    [OnValueChanged("UpdateSkin")]
    [SerializeField]
    protected string selectedSkinId;
    [SerializeField]
    private Skill m_skillB;
    [SerializeField]
    private Skill m_skillU;

    [SerializeField]
    private Animator ultimateAnimator;
    /// <summary>
    /// Sets the time scale and duration that UltimateEffect passes to TimeManager.
    /// </summary>
    const float ultTimeScale = 0.1f;
    const float ultSlowDuring = 0.6f;
    const float chargingDelay = 0.1f;
    const float chargingTime = 0.4f;

    public Skill skill_B { get { return m_skillB; } }
    public Skill skill_U { get { return m_skillU; } }

    /// <summary>
    /// Maps skin ids to animators. SetSkin and UpdateSkin index by key, so an id that is absent
    /// throws. Start falls back to the first key when no skin was chosen.
    /// </summary>
    [SerializeField]
    private Dictionary<string, CharacterAnimator> skins = new Dictionary<string, CharacterAnimator>();

    [SerializeField] private bool useUltimateAnimation = true;


    /// <summary>
    /// Set by Lock. While it is true, Jump, movement, facing and ActiveSkill return without acting.
    /// </summary>
    bool isLocked = false;
    public List<Buff> buffs { get { return buffs_; } }

    private Rigidbody2D rb;

    private Skill[] skills;

    float coinRate;

    float coomtime;

    public UpgradeValue upgrade { get; private set; }

    [HideInInspector] public BuffValue buffValue;
    private List<Buff> buffs_ = new List<Buff>();

    private Magnet magnet;
    public Combo combo { get; private set; }

    float buffDamageIncrease;

    /// <summary>
    /// Set by SetSkin so that Start keeps an already chosen skin, such as the one Generate sets
    /// before Start runs.
    /// </summary>
    bool checkSkin = false;



    /// <summary>
    /// When the prefab is active, Awake runs inside Instantiate while upgrade still holds its
    /// default zeros. InitStatus is therefore called again after upgrade is assigned, so the magnet
    /// gets upgrade.magnetic. The stat recalculations that read upgrade run later, in Start.
    /// </summary>
    public static Champion Generate(string championId, string skinId, UpgradeValue upgrade) {
        var prefab = ChampionTable.GetPrefab(championId);
        var champion = GameObject.Instantiate(prefab);
        champion.SetSkin(skinId);
        champion.upgrade = upgrade;
        champion.InitStatus(champion.status);
        champion.transform.position = Vector3.up * 4;
        return champion;
    }

    protected override void InitStatus(Status status) {
        base.InitStatus(status);
        magnet.SetRadius(upgrade.magnetic);
    }

    public override bool SkillA(Skill.Option option, IHitableObject target = null) {
        // Every hit of this basic attack charges all child skills. The handler is added to this
        // option alone, before the skill starts.
        option.OnHit += Charge;
        if (!ActiveSkill(skillA, option, target)) return false;
        animator.Attack();
        return true;
    }

    /// <summary>
    /// Called once per hit, and charges each Skill collected from the children in Awake.
    /// </summary>
    public void Charge(IHitableObject target) {
        for (int i = 0; i < skills.Length; i++) {
            skills[i].Charge();
        }
    }


    /// <summary>
    /// The fields here are built before base.Awake, so maxHp and hp already exist when the base
    /// class initialises. The BuffValue events and combo.OnUpdate then keep the derived stats
    /// current.
    /// </summary>
    protected override void Awake() {
        OnDamaged += () => { AudioManager.PlaySound("ch_hited"); };
        damagedTextColor = Color.red;

        rb = GetComponent<Rigidbody2D>();
        skills = GetComponentsInChildren<Skill>();
        OnKill += KillEvent;
        combo = ChampionTable.GetComboInstance();
        combo.SetOwner(this);
        combo.OnUpdate += UpdateDamage;

        magnet = ChampionTable.GetMagnetInstance();
        magnet.transform.position = GetPosition();
        magnet.transform.SetParent(transform);
        magnet.SetRadius(upgrade.magnetic);

        chargeAnimator = ChampionTable.GetChargeAnimatorInstance();
        chargeAnimator.transform.SetParent(transform);
        chargeAnimator.transform.position = GetPosition();

        buffValue = new BuffValue();
        buffValue.damage.OnUpdateValue += UpdateDamage;
        buffValue.cooltime.OnUpdateValue += UpdateCooltime;
        buffValue.hp.OnUpdateValue += UpdateMaxHp;
        buffValue.speed.OnUpdateValue += UpdateSpeed;



        // Starts from the raw status values; Start replaces them with the values adjusted for
        // upgrades and buffs.
        maxHp = new UpdatableInt(status.maxHp);
        hp = new UpdatableInt((int)maxHp);

        skill_B.OnCharge += () => { AudioManager.PlaySound("guage_full"); };
        skill_U.OnCharge += () => { AudioManager.PlaySound("guage_full2"); };
        skill_B.OnActive += () => OnSkillB?.Invoke();
        skill_U.OnActive += () => OnSkillU?.Invoke();

        base.Awake();

    }

    protected override void Start() {
        base.Start();
        UpdateMaxHp();
        UpdateDamage();
        UpdateCooltime();
        UpdateSpeed();

        // HP starts full at the recalculated maximum, not at the raw status value.
        hp.v = (int)maxHp;
        if (!checkSkin) {
            SetSkin(skins.Keys.First());
        }
    }

    protected override void Update() {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Q)) DownJump();
    }

    /// <summary>
    /// Multiplies the base, upgrade and buff values and truncates the result: base 100, upgrade 0.2
    /// and buff 0.5 give 100 * 1.2 * 1.5 = 180. Only a rise heals, by the difference, so going from
    /// 120 to 180 heals 60. A drop lowers maxHp without healing.
    /// </summary>
    public void UpdateMaxHp() {
        var origin = (int)maxHp;
        maxHp.v = (int)(status.maxHp * (1 + upgrade.hp) * (1 + buffValue.hp));
        if (origin < maxHp) Heal((int)maxHp - origin);
        OnUpdateMaxHp?.Invoke();
    }

    public override void Heal(int hp) {
        base.Heal(hp);
    }

    /// <summary>
    /// Multiplies four factors: base 10 with upgrade 0.1, buff 0.2 and combo 0.5 gives 10 * 1.1 *
    /// 1.2 * 1.5 = 19.8. It runs again whenever the combo or the damage buff changes.
    /// </summary>
    public void UpdateDamage() {
        damage = status.damage * (1 + upgrade.damage) * (1 + buffValue.damage) * (1 + combo.damageIncrease);
    }

    /// <summary>
    /// Cooltime reductions add rather than multiply: upgrade 0.1 and buff 0.15 send 0.25 to every
    /// skill.
    /// </summary>
    public void UpdateCooltime() {
        float cool = upgrade.cooltime + buffValue.cooltime;
        SetCooltime(cool);
    }

    /// <summary>
    /// Speed uses only the buff multiplier, because UpgradeValue has no speed field.
    /// </summary>
    public void UpdateSpeed() {
        float speed = status.speed * (1 + buffValue.speed);
        SetSpeed(speed);
    }

    void SetCooltime(float cooltime) {
        foreach (var skill in skills) {
            skill.SetCooltimeDecrease(cooltime);
        }
    }

    /// <summary>
    /// A kinematic body with zero velocity stops physics movement, and isLocked blocks the
    /// input-driven actions.
    /// </summary>
    public void Lock() {
        rb.isKinematic = true;
        rb.velocity = Vector2.zero;
        isLocked = true;
        Stop();
    }

    public void UnLock() {
        rb.isKinematic = false;
        isLocked = false;
    }

    public override void Jump() {
        if (isLocked) return;
        base.Jump();
    }


    public void Hold(bool flag) {
        if (flag) Lock();
        else UnLock();
    }

    public override void MoveLeft() {
        if (isLocked) return;
        base.MoveLeft();
    }

    public override void MoveRight() {
        if (isLocked) return;
        base.MoveRight();
    }

    public override void FacingLeft() {
        if (isLocked) return;
        base.FacingLeft();
    }

    public override void FacingRight() {
        if (isLocked) return;
        base.FacingRight();
    }


    public override bool ActiveSkill(Skill skill, Skill.Option option, IHitableObject target = null) {
        if (isLocked) return false;
        return base.ActiveSkill(skill, option, target);
    }

    /// <summary>
    /// Score scales with the combo: a damageIncrease of 0.5 gives (int)(1.5 * 100) = 150.
    /// </summary>
    void KillEvent(IHitableObject target) {
        var score = (int)((1 + combo.damageIncrease) * 100);
        OnAcquireScore?.Invoke(score);
    }

    /// <summary>
    /// Works like AddBuff, then also raises OnAddJungleBuff after OnAddBuff.
    /// </summary>
    public void AddJungleBuff(Buff buff) {
        AddBuff(buff);
        OnAddJungleBuff?.Invoke(buff);
    }
    /// <summary>
    /// The buff is activated on this champion before it is listed and announced.
    /// </summary>
    public void AddBuff(Buff buff) {
        buff.Active(this);
        buffs.Add(buff);
        OnAddBuff?.Invoke(buff);
    }

    public void RemoveBuff(Buff buff) {
        buff.Destroy();
        buffs.Remove(buff);
        OnRemoveBuff?.Invoke(buff);
    }

    public bool SkillB(IHitableObject target = null) {
        return SkillB(new Skill.Option(), target);
    }

    public virtual bool SkillB(Skill.Option option, IHitableObject target = null) {
        return ActiveSkill(skill_B, option, target);
    }

    /// <summary>
    /// The slow-motion effect plays only when the skill actually started and useUltimateAnimation
    /// is set.
    /// </summary>
    public bool SkillU(IHitableObject target = null) {
        var result = SkillU(new Skill.Option(), target);
        if (!result) return false;
        if (useUltimateAnimation) {
            UltimateEffect();
        }
        return true;
    }

    /// <summary>
    /// Plays the ultimate sound, asks TimeManager for time scale 0.1 over 0.6, and plays the
    /// overlay animation. Irelia also calls this for her charged attack.
    /// </summary>
    protected void UltimateEffect() {
        AudioManager.PlaySound("ultimate");
        TimeManager.AddTimeScale(ultTimeScale, ultSlowDuring);
        ultimateAnimator.Play("UltimateEffect");
    }
    public virtual bool SkillU(Skill.Option option, IHitableObject target = null) {
        return ActiveSkill(skill_U, option, target);
    }


    /// <summary>
    /// Passes the skin to all three skills before swapping the active animator.
    /// </summary>
    protected virtual void SetSkin(string skinName) {
        checkSkin = true;
        selectedSkinId = skinName;
        skillA.SetSkin(skinName);
        skill_B.SetSkin(skinName);
        skill_U.SetSkin(skinName);
        UpdateSkin();
    }

    /// <summary>
    /// Supplies the inspector dropdown for selectedSkinId.
    /// </summary>
    private List<string> GetSkinIds() {
        if (skins == null || skins.Count == 0) return new List<string>();

        return skins.Keys.ToList();
    }

    /// <summary>
    /// Deactivates every skin object, then activates the selected one and uses it as the animator.
    /// The inspector also runs this when selectedSkinId changes.
    /// </summary>
    private void UpdateSkin() {
        skins.Values.ForEach(skin => skin.gameObject.SetActive(false));
        animator = skins[selectedSkinId];
        animator.gameObject.SetActive(true);
    }


    public void AcquireCoin() {
        OnAcquireCoin?.Invoke();
    }


    public void AcquireGem() {
        OnAcquireGem?.Invoke();
    }

    Vector2 deadPosition;
    /// <summary>
    /// On a successful death the champion turns invincible under the "dead" key, records where it
    /// died for Resurrection, and is locked.
    /// </summary>
    public override bool Dead() {
        if (!base.Dead()) return false;
        Invinsible(true, "dead");
        deadPosition = transform.position;
        rb.velocity = Vector2.zero;
        rb.AddForce(Vector2.up * 600);
        Lock();
        return true;
    }

    /// <summary>
    /// Respawns above the ground nearest the death point, 6 units up and 0.64 to the right of that
    /// collider's transform. A coroutine lifts the "dead" invincibility after 3 seconds.
    /// </summary>
    public override void Resurrection() {
        base.Resurrection();
        AudioManager.PlaySound("revive");
        Stop();
        attacking.Clear();
        Invinsible(true, "dead");
        var endInvincibility = new Action(() => Invinsible(false, "dead"));
        StartCoroutine(Extension_Coroutine.After(endInvincibility, 3.0F));
        ((ChampionAnimator)animator).Resurrection();
        transform.position = FindNearGround(deadPosition).transform.position + Vector3.up * 6 + Vector3.right * 0.64f;
        UnLock();
    }

    public void DownJump() {
        foot.DownJump();
    }

    /// <summary>
    /// Grows a circle cast of radius 1, 2, 3 and so on around center until an AllGround collider is
    /// hit, then climbs. Each found collider is disabled, so an upward 3-unit ray from above it
    /// reaches the next Ground collider stacked over it. The last collider with nothing above it is
    /// returned after every disabled collider is re-enabled.
    /// </summary>
    Collider2D FindNearGround(Vector3 center) {
        var r = 1;
        RaycastHit2D? hit = null;
        while (hit == null || hit.Value.collider == null) {
            hit = Physics2D.CircleCast(center, r++, Vector3.zero, 0, Layer.AllGround);
        }
        var rec = 100;
        HashSet<Collider2D> offCollider = new HashSet<Collider2D>();
        while (true) {
            // Counts down from 100, so the climb allows 101 steps before it throws.
            if (rec-- < 0) throw new Exception("Max Rec Limit");
            offCollider.Add(hit.Value.collider);
            hit.Value.collider.gameObject.SetActive(false);
            var another = Physics2D.Raycast(hit.Value.transform.position + new Vector3(0.5F, 1.5F), Vector2.up, 3, 1 << LayerMask.NameToLayer("Ground"));
            if (!another) {
                break;
            }
            hit = another;
        }
        foreach (var collider in offCollider) {
            collider.gameObject.SetActive(true);
        }
        return hit.Value.collider;
    }

    [Header("Charge")]
    private Animator chargeAnimator;

    const float autoAttackDelayRate = 1.8f;

    bool useAutoAttack = false;
    float atAutoAttack;

    /// <summary>
    /// Fires the basic attack at once. If skill_B cannot be cast, holding turns into repeated auto
    /// attacks; otherwise the hold starts charging skill_B.
    /// </summary>
    public void PressAttack() {
        SkillA();
        if (!skill_B.CanActive()) {
            useAutoAttack = true;
            atAutoAttack = Time.time;
            AutoAttack();
            return;
        }
        atCharge = Time.time;
        charge = ChargingState.Wait;
    }

    /// <summary>
    /// Reschedules itself every delay / 3 while auto attack is on, and attacks once delay has
    /// passed since the last successful SkillA. With maxGuage 1, delay is 1.8 seconds, checked
    /// every 0.6. After ReleaseAttack clears useAutoAttack, the next scheduled call returns without
    /// rescheduling.
    /// </summary>
    private void AutoAttack() {
        if (!useAutoAttack) return;
        var delay = skillA.maxGuage * autoAttackDelayRate;
        Invoke(nameof(AutoAttack), delay / 3);
        if (atAutoAttack + delay < Time.time && SkillA()) {
            atAutoAttack = Time.time;
        }
    }

    /// <summary>
    /// Releasing before Charged only cancels the charge, and "Charge State" returns to 0 in either
    /// case.
    /// </summary>
    public void ReleaseAttack() {
        useAutoAttack = false;
        if (charge == ChargingState.Charged) {
            SkillB();
        }
        chargeAnimator.SetInteger("Charge State", 0);
        charge = ChargingState.None;
    }

    ChargingState charge;
    float atCharge;

    /// <summary>
    /// skillA charges by the physics step on every tick. The charge states then advance, setting
    /// "Charge State" to 1 while charging and to 2 when charged, with a sound at full charge.
    /// </summary>
    protected virtual void FixedUpdate() {
        skillA.Charge(Time.fixedDeltaTime);
        if (charge == ChargingState.None) return;
        if (charge == ChargingState.Wait) {
            if (Time.time < atCharge + chargingDelay) return;
            chargeAnimator.SetInteger("Charge State", 1);
            atCharge = Time.time;
            charge = ChargingState.Charing;
            return;
        }
        if (charge == ChargingState.Charing) {
            if (Time.time < atCharge + chargingTime) return;
            chargeAnimator.SetInteger("Charge State", 2);
            AudioManager.PlaySound("charged");
            charge = ChargingState.Charged;
            return;
        }
    }
}
