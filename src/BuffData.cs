using System;

[Serializable]
public class BuffData
{
    public string buffId;
    public BuffType type;
    /// <summary> A fraction: 0.3 shows as 30. </summary>
    public float value;
    public bool hasDuring;
    public float during;
    /// <summary> The id then reads "type_tier". </summary>
    public bool hasDefaultName;
}
