/*
 * When the pre-delay starts, plays the purr sound three times, one second apart. On activation it
 * casts, then shows a Skill_Collide pool that a DOTween sequence grows to poolHeight and shrinks
 * back to zero, with water and loop sounds. The skill's delay covers the cast, fill and clear
 * times.
 */
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Grump_B : Skill
{
    [SerializeField] Animator grAnimator;
    [SerializeField] Animator poisonAnimator;
    [SerializeField] Skill_Collide pool;
    [SerializeField] float poolHeight;

    [Header("Delay")]
    [OnValueChanged("UpdateDelay")]
    [SerializeField] float castingTime;
    [OnValueChanged("UpdateDelay")]
    [SerializeField] float fillingTime;
    [OnValueChanged("UpdateDelay")]
    [SerializeField] float clearingTime;

    [SerializeField] AudioClip purrSound;
    [SerializeField] AudioClip waterSound;

    const int purrCount = 3;
    const float purrInterval = 1f;

    #region [Unity Functions]
    void Start()
    {
        // The handler is added in Start, so purring plays each time OnPreDelay fires after that.
        OnPreDelay += () =>
        {
            StartCoroutine(Purring());
        };
    }

    IEnumerator Purring()
    {
        for (var i = 0; i < purrCount; ++i)
        {
            AudioManager.PlaySound(purrSound);
            yield return new WaitForSeconds(purrInterval);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        UpdateDelay();
    }

    void Purr()
    {

    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        StartCoroutine(Activing(attack, targetTags));
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        throw new System.NotImplementedException();
    }

    IEnumerator Activing(Attack attack, TargetTags targetTags)
    {
        // The skill leaves activing right after the sequence is built, which is after castingTime,
        // not after the pool has cleared.
        activing.Add(this);

        grAnimator.SetTrigger("Cast");
        yield return new WaitForSeconds(castingTime);

        AudioManager.PlaySound(waterSound);
        PlayLoopSound();
        grAnimator.SetTrigger("Attack");
        poisonAnimator.SetTrigger("Active");

        pool.gameObject.SetActive(true);
        // Sets the Y scale to 0 at once, so the fill always starts from an empty pool.
        pool.transform.DOScaleY(0, 0);

        var seq = DOTween.Sequence();
        seq.Append(pool.transform.DOScaleY(poolHeight, fillingTime));
        seq.Append(pool.transform.DOScaleY(0, clearingTime));

        // The loop sound stops and the pool hides only when both tweens have finished.
        seq.OnComplete(() =>
        {
            StopLoopSound();
            pool.gameObject.SetActive(false);
        });

        activing.Remove(this);
    }
    #endregion

    #region [Status]
    void UpdateDelay()
    {
        // For example, castingTime 1, fillingTime 2 and clearingTime 1 give a delay of 4 seconds.
        status.delay = castingTime + fillingTime + clearingTime;
    }

    #endregion
}
