/*
 * Deals area damage when the parent `Bullet` raises `OnHit`, or when `Active` is called directly.
 * It casts a circle of radius `range` over the hitable and attack layers. Projectiles found there
 * are never damaged. When `removeBullet` is set, projectiles with a different owner are disabled.
 * Other colliders whose tag matches `targetTags` get an optional hit effect and a copy of the
 * bullet's attack with its damage scaled.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class Bullet_Explosion : MonoBehaviour
{
    [EnumToggleButtons]
    [SerializeField]
    TargetTags targetTags;

    [SerializeField]
    float range;

    [SerializeField]
    bool removeBullet;

    [SerializeField]
    bool useHitEffect;

    List<string> effectNames => EffectTable.GetEffectNames();

    [ValueDropdown("effectNames")]
    [SerializeField]
    string hitEffectName;

    [SerializeField]
    float damage = 1f;

    Bullet bullet;

    void Start()
    {
        // `GetComponentInParent` also checks this object, so the `Bullet` may sit on the same
        // object or on any ancestor.
        bullet = GetComponentInParent<Bullet>();
        bullet.OnHit += Active;
    }

    public void Active()
    {
        // A zero direction makes the cast act as an overlap test of the circle at the current
        // position.
        var results = Physics2D.CircleCastAll(transform.position, range, Vector3.zero, 1f, Attack.HitableLayerMask + Attack.AttackLayerMask);

        for (int i = 0; i < results.Length; i++)
        {
            var go = results[i].collider.gameObject;

            if (removeBullet && go.tag == "Projectile")
            {
                var bullet = go.GetComponent<Bullet>();

                if (bullet.owner != this.bullet.owner)
                    bullet.Disable();

                continue;
            }

            if (!HitableBody.CanHit(go.tag, targetTags)) continue;

            var hited = go.GetComponent<HitableBody>().owner;

            if (useHitEffect)
                EffectAnimator.Play(hitEffectName, hited.GetPosition());

            var attack = this.bullet.attack;

            attack.OnHit = null;
            // attack is a copy of the bullet's, so the multiplier applies once to each target.
            attack.damage = (int)(attack.damage * damage);

            hited.Hited(attack);
        }
    }

    /// <summary>
    /// Matches the `OnHit` event signature so `Start` can subscribe. The hit object is ignored.
    /// </summary>
    void Active(IHitableObject notUsed)
    {
        Active();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
