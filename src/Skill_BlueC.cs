/*
 * Drops waves of bombs around the owner. The animator charges during the pre-delay. On tag-based
 * activation, each wave picks random spots within width plus one under the champion, shows
 * warnings, waits bombDelay, then explodes every spot with one shared hit box. After all waves,
 * the hands come down and the skill ends after its after-delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class Skill_BlueC : Skill
{
    [Header("Skill C")]
    [SerializeField] int minCount;
    [SerializeField] int maxCount;
    [SerializeField] int bombCount;
    [SerializeField] float bombDelay;
    [SerializeField] float interval;
    [SerializeField] float width;
    [SerializeField] Skill_AreaHit_Box hit;
    [SerializeField] Animator animator;
    [SerializeField] AudioClip bombSound;

    protected override void Awake()
    {
        base.Awake();
        OnPreDelay += () => { animator.SetTrigger("Charge"); };
    }
    protected override void Active(Attack attack, TargetTags targetTags)
    {
        StartCoroutine(Attacking(attack, targetTags));
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
    }

    IEnumerator Attacking(Attack attack, TargetTags targetTags)
    {
        // Integer Random.Range excludes the maximum, so minCount 2 and maxCount 5 give 2 to 4
        // waves.
        int count = Random.Range(minCount, maxCount);
        for (int i = 0; i < count; i++)
        {
            var bombPositions = new List<Vector3>();

            for (int j = 0; j < bombCount; j++)
            {
                // Offsets span half the width either way; width 10 gives x from -5 to +5 around
                // the skill.
                Vector2 bombPosition = transform.position +
                    Vector3.right * Random.Range(-width, width) / 2;
                bombPositions.Add(bombPosition);
            }

            // bombCount must be at least 1, since the extra bomb takes its height from the first.
            float bombY = bombPositions[0].y;
            float bombX = Field.StageManager.champion.transform.position.x;
            bombPositions.Add(new Vector2(bombX, bombY));

            foreach (var bombPosition in bombPositions)
                EffectAnimator.Play("warning", bombPosition);

            yield return new WaitForSeconds(bombDelay);

            ProCamera2DShake.Instance.Shake("Explosion(Small)");
            AudioManager.PlaySound(bombSound);

            // The single hit box is moved to each spot and activated in turn.
            foreach (var bombPosition in bombPositions)
            {
                hit.transform.position = bombPosition;
                EffectAnimator.Play("bl", bombPosition);
                animator.SetTrigger("Hit Ground *");
                hit.Active(attack, targetTags);
            }

            yield return new WaitForSeconds(interval);
        }

        animator.SetTrigger("Hands Down");
        yield return new WaitForSeconds(status.afterDelay);
        ForceEnd();
    }

    /// <summary>
    /// The gizmo shows the width the bombs are scattered across.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, new Vector3(width, 0.5f));
    }
}
