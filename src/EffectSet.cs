using UnityEngine;

/// <summary>
/// The frames of an effect, from the sheet SpriteStorage keeps for it.
/// </summary>
public static class EffectSet
{
    public static Sprite[] GetEffect(string effectName)
    {
        return SpriteStorage.LoadEffectSprites(effectName);
    }
}
