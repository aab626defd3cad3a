using System;

/// <summary>
/// Collider tags as flags, so one field can name several kinds of target.
/// </summary>
[Flags]
public enum TargetTags
{
    Nothing = 0,
    Champion = 1 << 0,
    Monster = 1 << 1,
    Ground = 1 << 2,
}
