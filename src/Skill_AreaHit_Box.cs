using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Box area hit that damages every hitable body inside the box around this transform, filtered by
/// target tags; the box turns with the transform's z rotation.
/// </summary>
public class Skill_AreaHit_Box : SerializedMonoBehaviour, IAreaHit
{
    [SerializeField] Vector2 m_size = Vector2.one;

    #region [Properties]
    public Vector2 size { get => m_size; }
    #endregion

    public void Active(Attack attack, TargetTags targetTags)
    {
        foreach (var collider in Physics2D.OverlapBoxAll(transform.position, size, transform.eulerAngles.z, Attack.HitableLayerMask))
        {
            if (!HitableBody.CanHit(collider.tag, targetTags))
                continue;
            var hitable = collider.GetComponent<HitableBody>().owner;
            hitable.Hited(attack);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(transform.position, size);
    }
}
