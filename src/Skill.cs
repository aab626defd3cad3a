using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Base of every skill. An activation empties the gauge and runs on this object: pre-delay,
/// the hit itself, delay, after-delay, end. The gauge refills through Charge, by time or by
/// hits, and the skill can start again once it is full.
/// </summary>
public abstract class Skill : SerializedMonoBehaviour
{
    /// <summary>
    /// Callbacks of one activation. A struct, so every holder keeps its own copy.
    /// </summary>
    public struct Option
    {
        public Action<IHitableObject> OnHit;
        public Action<IHitableObject> OnKill;
        public Action OnActive;
        public Action OnAfterDelay;
        public Action OnEnd;
    }

    /// <summary>
    /// Times in seconds. damage multiplies the owner's damage; cooltime is the full gauge.
    /// </summary>
    [Serializable]
    public class SkillStatus
    {
        public float damage = 1f;
        public float cooltime = 1f;
        public float preDelay;
        public float delay;
        public float afterDelay;
    }

    [Header("Skill")]
    [SerializeField]
    protected SkillStatus status = new SkillStatus();
    [EnumToggleButtons]
    [SerializeField]
    protected TargetTags targetTags;
    [SerializeField]
    protected bool useSkin;
    /// <summary>
    /// Gauge added by one hit of the owner's basic attack; zero for skills charged by time only.
    /// </summary>
    [SerializeField]
    float hitCharge = 1f;
    [TabGroup("Sound")]
    [SerializeField]
    AudioClip loopSound;

    public event Action OnPreDelay;
    public event Action OnActive;
    public event Action OnAfterDelay;
    public event Action OnEnd;
    public event Action OnCharge;

    public Character owner { get; set; }
    public ProgressFloat guage { get; private set; } = new ProgressFloat(0);
    public float maxGuage { get; private set; }

    /// <summary>
    /// A skill without any delay neither waits for its owner nor keeps it busy.
    /// </summary>
    public virtual bool isNoDelay => status.preDelay <= 0 && status.delay <= 0 && status.afterDelay <= 0;

    /// <summary>
    /// The owner's busy list: a skill running past its own timer stays listed here meanwhile.
    /// </summary>
    protected List<Skill> activing => owner.attacking;

    // The activation in progress; a new one ends it first.
    Option runOption;
    int runCount;
    bool running;
    bool afterDelayed;
    AudioSource loopSource;

    protected virtual void Awake()
    {
        if (owner == null)
            owner = GetComponentInParent<Character>();
        maxGuage = status.cooltime;
        guage = new ProgressFloat(maxGuage);
    }

    protected virtual void Reset()
    {
        status = new SkillStatus();
    }

    /// <summary>
    /// Coroutines die with the object, so a run cut short here is dropped without its callbacks.
    /// </summary>
    protected virtual void OnDisable()
    {
        running = false;
    }

    protected virtual void OnDestroy()
    {
    }

    public virtual bool Active(Character owner, Option option, IHitableObject target = null)
    {
        if (!CanActive())
            return false;

        ForceEnd();
        this.owner = owner;
        guage.Clear();
        runOption = option;
        running = true;
        afterDelayed = false;
        StartCoroutine(Running(++runCount, target));
        return true;
    }

    protected abstract void Active(Attack attack, TargetTags targetTags);

    protected virtual void Active(Attack attack, IHitableObject target)
    {
        Active(attack, targetTags);
    }

    /// <summary>
    /// Zero times are not waited, so a skill without pre-delay hits within Active itself. A run
    /// stops at any step once it has been ended or replaced.
    /// </summary>
    IEnumerator Running(int run, IHitableObject target)
    {
        OnPreDelay?.Invoke();
        if (0 < status.preDelay)
            yield return new WaitForSeconds(status.preDelay);
        if (run != runCount || !running)
            yield break;

        var attack = new Attack((int)(owner.damage * status.damage), owner, runOption.OnHit, runOption.OnKill);
        OnActive?.Invoke();
        runOption.OnActive?.Invoke();
        if (target == null)
            Active(attack, targetTags);
        else
            Active(attack, target);

        if (0 < status.delay)
            yield return new WaitForSeconds(status.delay);
        if (run != runCount || !running)
            yield break;
        AfterDelay();

        if (0 < status.afterDelay)
            yield return new WaitForSeconds(status.afterDelay);
        if (run != runCount || !running)
            yield break;
        End();
    }

    void AfterDelay()
    {
        afterDelayed = true;
        OnAfterDelay?.Invoke();
        runOption.OnAfterDelay?.Invoke();
    }

    void End()
    {
        var option = runOption;
        running = false;
        runOption = default(Option);
        OnEnd?.Invoke();
        option.OnEnd?.Invoke();
    }

    /// <summary>
    /// Ends the running activation now, raising the after-delay first if it has not come yet.
    /// Does nothing when no activation is running.
    /// </summary>
    protected void ForceEnd()
    {
        if (!running)
            return;
        if (!afterDelayed)
            AfterDelay();
        if (running)
            End();
    }

    public virtual bool CanActive()
    {
        return guage.isMax;
    }

    public virtual bool CanKill(int hp)
    {
        return hp <= (int)(owner.damage * status.damage);
    }

    public void Charge()
    {
        Charge(hitCharge);
    }

    /// <summary>
    /// OnCharge fires once, when the gauge becomes full.
    /// </summary>
    public void Charge(float amount)
    {
        if (guage.isMax)
            return;
        guage.current += amount;
        if (guage.isMax)
            OnCharge?.Invoke();
    }

    public void ResetCooltime()
    {
        Charge(guage.max);
    }

    /// <summary>
    /// decrease is a fraction of the cooltime: 0.2 makes a 5 second gauge 4 seconds.
    /// </summary>
    public void SetCooltimeDecrease(float decrease)
    {
        maxGuage = status.cooltime * Mathf.Max(0f, 1f - decrease);
        guage.max = maxGuage;
    }

    /// <summary>
    /// Only skills that use skins accept one; subclasses apply it when this returns true.
    /// </summary>
    public virtual bool SetSkin(string skinName)
    {
        return useSkin;
    }

    protected void PlayLoopSound()
    {
        if (loopSound == null)
            return;
        if (loopSource == null)
        {
            loopSource = gameObject.AddComponent<AudioSource>();
            loopSource.clip = loopSound;
            loopSource.loop = true;
        }
        loopSource.Play();
    }

    protected void StopLoopSound()
    {
        if (loopSource != null)
            loopSource.Stop();
    }

    /// <summary>
    /// Ground targets give the ground layers, champions and monsters the hitable layers.
    /// </summary>
    protected int GetLayerMask()
    {
        int mask = 0;
        if ((targetTags & TargetTags.Ground) != 0)
            mask |= Layer.AllGround;
        if ((targetTags & (TargetTags.Champion | TargetTags.Monster)) != 0)
            mask |= Attack.HitableLayerMask;
        return mask;
    }

    protected List<string> GetEffectNames()
    {
        return EffectTable.GetEffectNames();
    }
}
