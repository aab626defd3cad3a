/*
 * Shows a character's health as a pooled bar above it. SetTarget binds the bar to a character's
 * damage and heal events. Each event updates the text at once and tweens the slider and its colour
 * to the new value.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class HPBar : PoolableObject
{
    [SerializeField] Character m_target;
    [SerializeField, ColorUsage(false)] Color srcColor;
    [SerializeField, ColorUsage(false)] Color dstColor;
    [SerializeField] Text hpText;
    [SerializeField] Slider hpBar;
    [SerializeField] Image hpBarImage;

    Character target;
    int maxHp;
    int hp;

    Tween damaging;

    public static void Generate(Character target)
    {
        var bar = Instantiate(Resources.Load<HPBar>("HPBar"));
        bar.SetTarget(target);
    }

    void Start()
    {
        if (m_target != null)
            SetTarget(m_target);
    }

    public void SetTarget(Character target)
    {
        if (this.target != null)
        {
            // Unsubscribing from the previous character keeps it from updating this bar after
            // rebinding.
            this.target.OnDamaged -= UpdateHp;
            this.target.OnHealed -= UpdateHp;
        }

        this.target = target;
        target.OnDamaged += UpdateHp;
        target.OnHealed += UpdateHp;
        hpText.text = $"{target.hp}/{target.maxHp}";
        hpBar.maxValue = target.maxHp;
        hpBar.value = target.hp;

        transform.SetParent(target.transform);
        transform.position = target.GetPosition() + Vector2.up * 3;

        SetHp(target.hp);
        UpdateHp();
    }

    void UpdateHp()
    {
        hpText.text = $"{target.hp}/{target.maxHp}";
        hpBar.maxValue = target.maxHp;

        // Killing without completion leaves the slider where it is, so the new tween starts from
        // the shown value.
        if(damaging != null)            
            if(damaging.IsPlaying() || damaging.IsActive())
                damaging.Kill(false);

        // Independent update keeps the 0.3 second tween running when the time scale is zero.
        damaging = DOTween.To(GetHp, SetHp, target.hp, 0.3f)
            .SetUpdate(true);
    }

    float GetHp()
    {
        return hpBar.value;
    }

    void SetHp(float hp)
    {
        hpBar.maxValue = target.maxHp;
        hpBar.value = hp;
        // Colour blends in HSB from srcColor at full health to dstColor at zero; 25 of 100 gives
        // 0.75.
        hpBarImage.color = Extension_Color.HSBLerp(
            srcColor, dstColor, 1 - (hp/target.maxHp));
    }
}
