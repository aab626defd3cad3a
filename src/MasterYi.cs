using UnityEngine;

/// <summary>
/// Champion "my"; its frenzy ultimate shows a sword slash on every strike.
/// </summary>
public class MasterYi : Champion
{
    [Header("Master Yi")]
    [SerializeField]
    string swordEffectName = "my_sword";
    [SerializeField]
    float swordRange = 1f;

    /// <summary>
    /// Each slash lands at a random spot within swordRange of the champion, at a random angle.
    /// </summary>
    public void GenSwordEffect()
    {
        var offset = new Vector2(Random.Range(-swordRange, swordRange), Random.Range(-swordRange, swordRange));
        EffectAnimator.Play(swordEffectName, GetPosition() + offset, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
    }
}
