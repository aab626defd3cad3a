/*
 * Switches a bullet between two modes. In the moving mode the `move` collider is on. In the
 * spinning mode `move` is off and a coroutine repeats the `spin` area hit. `Move` re-enables the
 * collider and stops the spin coroutine if one was started. `Fade` and `SetAnimatingSpeed` act on
 * every sprite renderer and animator found under the object in `Awake`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Special Bullet for 'Project 94'
public class Bullet_AR_B : MonoBehaviour
{
    [SerializeField]
    Skill_Collide move;

    [SerializeField]
    Skill_AreaHit_Box spin;

    SpriteRenderer[] srs;
    Animator[] animators;

    Coroutine spining;

    [SerializeField]
    float spinInterval = 0.05f;

    void Awake()
    {
        srs = GetComponentsInChildren<SpriteRenderer>();
        animators = GetComponentsInChildren<Animator>();
    }

    public void SetOwner(Character owner)
    {
        move.owner = owner;
    }

    public void Move()
    {
        move.gameObject.SetActive(true);
        if (spining != null)
            StopCoroutine(spining);
    }

    public void Spin(Attack attack, TargetTags targets, float during)
    {
        move.gameObject.SetActive(false);
        // The coroutine handle is kept so that a later `Move` call can stop the spinning.
        spining = StartCoroutine(Spining(attack, targets, during));
    }

    IEnumerator Spining(Attack attack, TargetTags targets, float during)
    {
        // Hit count is truncated. For example, `during` 0.32 with `spinInterval` 0.05 gives 6.4,
        // so 6 hits. A `during` shorter than one interval gives no hits.
        var n = (int)(during / spinInterval);

        for (var i = 0; i < n; i++)
        {
            spin.Active(attack, targets);
            yield return new WaitForSeconds(spinInterval);
        }
    }

    public void Fade(float f)
    {
        foreach (var sr in srs)
            sr.color = sr.color.Alpha(f);
    }

    public void SetAnimatingSpeed(float speed)
    {
        foreach (var animator in animators)
            animator.speed = speed;
    }
}
