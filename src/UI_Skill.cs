/*
 * Shows a skill's charge as a gauge that tweens toward each new value of skill.guage. The color
 * tells whether the skill can activate, and an optional percent text is hidden when the gauge is
 * full.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Skill : MonoBehaviour
{
    [SerializeField] private Color chargedColor = Color.white, chargingColor = Color.white;
    [SerializeField] private Image guageImage = null;
    [SerializeField] private Text guageText = null;

    [SerializeField] private float guageDuring = 0;

    private float guage = 0;
    private Skill skill = null;
    private Tweener guaging = null;

    public void SetSkill(Skill skill)
    {
        this.skill = skill;
        skill.guage.OnUpdate += UpdateGuage;
        // Called once right away so the gauge shows the current charge without waiting for an
        // update.
        UpdateGuage();
    }

    private void OnDestroy()
    {
        
        // Unsubscribes and stops the tween so neither keeps calling into a destroyed widget.
        if(skill != null)
            skill.guage.OnUpdate -= UpdateGuage;
        if(guaging != null)
            guaging.Kill();
    }

    private void UpdateGuage()
    {
        if(guaging != null)
        {
            if(guaging.IsPlaying())
                guaging.Kill();
        }

        // Tweens the local value from wherever it is now to the new charge over guageDuring.
        // SetGuage applies each step.
        guaging = DOTween.To(GetGuage, SetGuage, skill.guage, guageDuring);
    }

    private float GetGuage() { return guage; }

    private void SetGuage(float guage)
    {
        this.guage = guage;

        guageImage.color = !skill.CanActive() ? chargingColor : chargedColor;
        guageImage.fillAmount = guage;
        if(guageText != null)
        {
            // The percent is truncated, so 0.456 shows "45%". The text hides only at exactly 1.0.
            guageText.text = ((int)(guage * 100)) + "%";
            guageText.gameObject.SetActive(guage != 1.0f);
        }
    }
}
