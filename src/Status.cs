using System;

/// <summary>
/// Base numbers of a character; Character.InitStatus applies them.
/// </summary>
[Serializable]
public class Status
{
    public int maxHp;
    public float damage;
    public float speed;
    /// <summary>
    /// Zero leaves the character without jumping.
    /// </summary>
    public float jumpSpeed;
}
