/*
 * When the pre-delay starts, plays the purr sound twice, one second apart. On activation it casts,
 * then shows the nova at novaSrc and tweens it to novaDst over movingTime. After flyingTime more,
 * it plays the "nova" effect, hits everything inside the nova's circle, triggers the bomb
 * animation, and 0.2 seconds later hides the nova and resets its scale. The skill's delay is
 * movingTime plus castingTime plus flyingTime.
 */
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Grump_C : Skill
{
    [SerializeField] Animator grAnimator;
    [SerializeField] Animator novaAnimator;

    [Header("Nova")]
    [SerializeField] Transform novaSrc;
    [SerializeField] Transform novaDst;
    [SerializeField] Skill_AreaHit_Circle nova;
    [SerializeField] float initialSize;
    [OnValueChanged("UpdateDelay")]
    [SerializeField] float castingTime;

    [Header("Delay")]
    [OnValueChanged("UpdateDelay")]
    [SerializeField] float movingTime;
    [OnValueChanged("UpdateDelay")]
    [SerializeField] float flyingTime;

    [SerializeField] AudioClip purrSound;

    const int purrCount = 2;
    const float purrInterval = 1f;

    #region [Unity Functions]
    void Start()
    {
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
        grAnimator.SetTrigger("Cast");
        yield return new WaitForSeconds(castingTime);

        grAnimator.SetTrigger("Attack");

        nova.gameObject.SetActive(true);
        nova.transform.position = novaSrc.transform.position;

        // The tween runs on its own, and the movingTime wait below matches its arrival.
        nova.transform.DOMove(novaDst.position, movingTime);

        // throw nova
        yield return new WaitForSeconds(movingTime);

        yield return new WaitForSeconds(flyingTime);
        EffectAnimator.Play("nova", nova.transform.position);
        // The hit is centered wherever the nova is at this moment.
        nova.Active(attack, targetTags);

        // bomb nova
        novaAnimator.SetTrigger("Bomb");
        yield return new WaitForSeconds(0.2f);

        nova.gameObject.SetActive(false);
        // Resets the scale to one so the next cast starts from normal size.
        nova.transform.localScale = Vector3.one;
    }
    #endregion

    #region [Status]
    void UpdateDelay()
    {
        // For example, movingTime 0.5, castingTime 1 and flyingTime 0.5 give a delay of 2 seconds.
        status.delay = movingTime + castingTime + flyingTime;
    }

    #endregion
}
