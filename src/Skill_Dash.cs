/*
 * Moves the owner in a straight line to a destination over during seconds, optionally swapping its
 * animation for a dash sprite and making it invincible. Before moving, it checks whether the
 * destination's foot point lies inside "Blocking Ground". If it does, the dash is shortened to
 * where the foot's path meets that ground. The owner is tilted along the dash direction while
 * moving and set back upright afterward, and the foot is disabled for the whole move.
 * Invincibility ends 0.2 seconds after the dash.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Dash : Skill
{
    [Header("Dash")]
    [SerializeField] Transform dst;
    [SerializeField] float during;
    [SerializeField] bool isInvinsible;
    [SerializeField] bool useSprite;
    [ShowIf("useSprite", true)]
    [SerializeField] SpriteRenderer dashSprite;
    /// <summary>
    /// Cached from the owner in Start, so Dashing needs Start to have run first.
    /// </summary>
    Foot foot;
    [ShowIf("useSkin", true)]
    [SerializeField] Dictionary<string, Sprite> skins;
    [SerializeField] string effectId = "dash";

    void Start()
    {
        this.foot = owner.foot;
    }

    protected override void Reset()
    {
        base.Reset();

        // Reset sets a 999 second delay; the dash coroutine calls ForceEnd when it finishes.
        status.delay = 999f;
    }

    public override bool SetSkin(string skinName)
    {
        if (!base.SetSkin(skinName))
            return false;

        // skinName must be a key in skins, or the dictionary lookup throws KeyNotFoundException.
        dashSprite.sprite = skins[skinName];

        return true;
    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        StartCoroutine(Dashing(dst.position));
    }

    protected override void Active(Attack attack, IHitableObject target)
    {
        StartCoroutine(Dashing(target.GetPosition()));
    }

    void OnDrawGizmosSelected()
    {
        if (dst == null)
            return;

        Gizmos.DrawLine(GetComponentInParent<Character>().GetPosition(), dst.position);
    }

    int GetGroundLayer()
    {
        // Builds a mask with only the "Blocking Ground" layer bit set.
        return 1 << LayerMask.NameToLayer("Blocking Ground");
    }

    IEnumerator Dashing(Vector2 dst)
    {
        if (useSprite)
        {
            owner.animator.Disable();
            dashSprite.enabled = true;
        }
        activing.Add(this);
        foot.enabled = false;

        var startTime = Time.time;
        var endTime = startTime + during;

        var footPosition = (Vector2)owner.foot.transform.position;
        var bodyToFoot = footPosition - owner.GetPosition();

        // The direction is taken before any adjustment to dst, so rotation and the jump check use
        // the original target.
        var dir = dst - owner.GetPosition();

        // A zero-length ray at the destination's foot point tests whether that point is inside
        // ground.
        var hit = Physics2D.Raycast(dst + bodyToFoot, Vector3.zero, 0, GetGroundLayer());
        if (hit)
        {
            hit = Physics2D.Raycast(footPosition, dir, dir.magnitude, GetGroundLayer());
            // If the ground is less than 1 unit from the foot, this run gives up and starts a new
            // dash toward dst plus (1, 1). The activing entry and the disabled foot are left as
            // they are.
            if ((hit.point - footPosition).sqrMagnitude < 1)
            {
                StartCoroutine(Dashing(dst + Vector2.one));
                yield break;
            }
            // Otherwise the destination is pulled back so that the foot ends on the hit point.
            dst = hit.point - bodyToFoot;
        }

        // The same random id is passed to both Invinsible calls, which pairs the on call with the
        // off call.
        float invinId = UnityEngine.Random.Range(0f, 1f);
        if (isInvinsible)
        {
            owner.Invinsible(true, invinId);
        }

        var srcPosition = (Vector2)transform.position;

        var angle = Mathf.Atan2(dir.y, dir.x) * 180 / 3.14f;

        // When facing left, the model is flipped 180 degrees on Y and the tilt is mirrored. When
        // dir.x is exactly 0, neither branch runs and the rotation is left unchanged.
        if (dir.x < 0)
        {
            owner.transform.rotation = Quaternion.Euler(0, 180, 180 - angle);
        }

        if (0 < dir.x)
        {
            owner.transform.rotation = Quaternion.Euler(0, 0, angle);
        }

        EffectAnimator.Play(effectId, (srcPosition + dst) / 2, transform.rotation);

        if (owner is Champion)
        {
            (owner as Champion).Lock();
        }

        while (Time.time < endTime)
        {
            foot.HoldY();
            yield return new WaitForEndOfFrame();
            // t is computed after the yield, so on the last pass it clamps to 1 and the owner ends
            // exactly at dst. With during 0.4, a frame 0.1 seconds in gives t = 0.25.
            var t = Mathf.InverseLerp(startTime, endTime, Time.time);
            owner.SetPosition(Vector3.Lerp(srcPosition, dst, t));
        }

        if (dir.x < 0)
        {
            owner.transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            owner.transform.rotation = Quaternion.Euler(0, 0, 0);
        }

        // A dash with any upward component ends with the jump animation.
        if (0 < dir.y)
            owner.animator.Jump();

        if (owner is Champion)
        {
            (owner as Champion).UnLock();
        }

        if (useSprite)
        {
            owner.animator.Enable();
            dashSprite.enabled = false;
        }

        foot.enabled = true;

        // The skill ends here, before the 0.2 second wait that ends invincibility.
        ForceEnd();
        activing.Remove(this);

        yield return new WaitForSeconds(0.2f);

        if (isInvinsible)
        {
            owner.Invinsible(false, invinId);
        }
    }
}
