/*
 * Fires pooled bullets from a source transform toward a point, by default the child "Front"
 * transform. Start and SetSkin register the current bullet prefab with Pooling, and Shoot takes a
 * bullet from that pool, plays the sound and optional animation, places it at src and hands it the
 * direction, speed, duration and targets. With useSkin the inspector hides bulletPrefab and
 * SetSkin sets it from the skin dictionary.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class Shooter : SerializedMonoBehaviour
{
    /// <summary>
    /// Number of bullets requested from the pool when a prefab is registered.
    /// </summary>
    private const int initialSpawn = 10;

    #region Perfab
    [Header("Prefab")]
    [SerializeField]
    private bool useSkin;

    [SerializeField]
    private AudioClip shootSound;

    [HideIf("useSkin", true)]
    public Bullet bulletPrefab;

    [ShowIf("useSkin", true)]
    [SerializeField]
    private Dictionary<string, Bullet> bulletSkins;
    #endregion

    #region Animation
    [Header("Animation")]
    [SerializeField]
    private bool useShootAnimation;

    [ShowIf("useShootAnimation", true)]
    [SerializeField]
    private Animator animator;
    #endregion

    [Header(" ------ Data ------ ")]
    [SerializeField]
    private Transform src;

    [SerializeField]
    private Transform front;

    [SerializeField]
    public float shootingSpeed;

    [SerializeField]
    private float duration;

    #region RandomAngle
    [Header("Use Random Angle")]
    [SerializeField]
    private bool useRandomAngle;

    [ShowIf("useRandomAngle", true)]
    [SerializeField]
    private float angle;
    #endregion

    private string skinName;
    private bool isTargeting;

    #region LoadRes
    protected virtual void Start()
    {
        if (bulletPrefab != null)
        {
            Pooling.TryAddPrefab(bulletPrefab, initialSpawn);
        }
    }

    public void SetSkin(string skin)
    {
        // Throws KeyNotFoundException for a skin name missing from bulletSkins.
        bulletPrefab = bulletSkins[skin];
        Pooling.TryAddPrefab(bulletPrefab, initialSpawn);
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; it aims from this
    /// transform and creates a child "Front" as the default target.
    /// </summary>
    private void Reset()
    {
        src = transform;
        front = new GameObject("Front").transform;
        front.transform.SetParent(transform);
    }
    #endregion

    private void OnDrawGizmos()
    {
        if (front != null)
        {
            Gizmos.DrawLine(front.position, src.position);
        }
    }

    public Bullet Shoot(Attack attack, TargetTags targetTags)
    {
        // Aims at the front point.
        return Shoot(attack, targetTags, front.transform.position);
    }

    public Bullet Shoot(Attack attack, TargetTags targetTags, Vector3 dst)
    {
        if (shootSound != null)
        {
            AudioManager.PlaySound(shootSound);
        }

        var bullet = GetIdleBullet();

        if (useShootAnimation)
        {
            animator.SetTrigger("fire");
        }

        bullet.transform.position = src.transform.position;
        // Not normalized: its length is the src-to-dst distance, passed on as is.
        var directionVector = dst - src.position;
        // Rotates the direction in the XY plane by a random angle in [-angle, angle] degrees, and
        // z becomes 0. Example: angle 10 and a roll of 5 turn (1, 0) into about (0.996, 0.087).
        if (useRandomAngle)
        {
            var radian = Random.Range(-angle, angle) / 180f * 3.14f;
            var sin = Mathf.Sin(radian);
            var cos = Mathf.Cos(radian);
            var x = directionVector.x * cos - directionVector.y * sin;
            var y = directionVector.x * sin + directionVector.y * cos;
            directionVector = new Vector3(x, y);
        }

        bullet.Shooted(attack, shootingSpeed, directionVector, duration, targetTags);
        return bullet;
    }

    private Bullet GetIdleBullet()
    {
        return Pooling.GetPooledObject(bulletPrefab);
    }
}
