using UnityEngine;

/// <summary>
/// Anything an attack can land on; HitableBody finds it in its parents.
/// </summary>
public interface IHitableObject
{
    /// <summary>
    /// True when the hit landed.
    /// </summary>
    bool Hited(Attack attack);
    Vector2 GetPosition();
    string GetId();
    bool IsDead();
    Transform GetTransform();
}
