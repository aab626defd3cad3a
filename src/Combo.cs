using System;
using UnityEngine;

/// <summary>
/// Kill streak of a champion: every kill adds one and refreshes its life; when the life runs out
/// the streak drops to zero. The streak raises the champion's damage up to maxCombo.
/// </summary>
public class Combo : MonoBehaviour
{
    [SerializeField]
    float m_refreshLife = 3f;
    [SerializeField]
    int maxCombo = 10;
    [SerializeField]
    float damagePerCombo = 0.05f;

    public event Action OnUpdate;
    public event Action OnIncrease;

    public int combo { get; private set; }
    public float life { get; private set; }
    public float refreshLife { get { return m_refreshLife; } }
    // With the defaults a streak of 4 gives 0.2, and 10 or more gives 0.5.
    public float damageIncrease { get { return Mathf.Min(combo, maxCombo) * damagePerCombo; } }

    public bool IsMax()
    {
        return maxCombo <= combo;
    }

    public void SetOwner(Champion owner)
    {
        owner.OnKill += _ => Increase();
    }

    void Increase()
    {
        combo++;
        life = m_refreshLife;
        OnIncrease?.Invoke();
        OnUpdate?.Invoke();
    }

    void Update()
    {
        if (combo == 0)
            return;
        life -= Time.deltaTime;
        if (0 < life)
            return;
        combo = 0;
        life = 0;
        OnUpdate?.Invoke();
    }
}
