/*
 * Shows the combo count and a life gauge with DOTween effects, driven by a Combo subscribed in
 * SetCombo. Every frame the gauge, the fire animation and the text visibility are refreshed. The
 * combo's update event restarts a fade-out of the text, and its increase event restarts a pop of
 * the number.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Combo : MonoBehaviour
{
    [SerializeField] private Text comboIntText = null, comboStringText = null;
    [SerializeField] private Image guageImage = null;
    [SerializeField] private Animator fireAnimaor = null;

    [Range(1, 2)]
    [SerializeField] private float highScale = 1.15f;
    [SerializeField] private float maxScale = 1.1f;
    [SerializeField] private float highToMax = 0.2f;
    [SerializeField] private float whiteDuring = 0.5f;

    private Sequence update = null, increase = null;
    private Combo combo = null;

    public void SetCombo(Combo combo)
    {
        this.combo = combo;

        combo.OnUpdate += UpdateCombo;
        combo.OnIncrease += IncreaseCombo;
    }

    private void Update()
    {
        if(combo == null)
            return;

        fireAnimaor.SetBool("fire", combo.IsMax());

        // For example, life 0.5 of refreshLife 2 fills a quarter of the gauge.
        float scale = combo.life / combo.refreshLife;
        guageImage.fillAmount = scale;
        comboIntText.gameObject.SetActive(combo.combo != 0);
        comboStringText.gameObject.SetActive(combo.combo != 0);
    }

    private void UpdateCombo()
    {

        // The running tween is killed so a new update restarts the fade from full alpha.
        if(update != null)
        {
            if (update.IsPlaying() || update.IsActive())
                update.Kill();
        }

        update = DOTween.Sequence();
        // With refreshLife 2 and highToMax 0.2, revert is 1.8, so the text holds for whiteDuring
        // (0.5) and fades over 1.5 seconds.
        float revert = combo.refreshLife - highToMax;
        comboIntText.color = comboIntText.color.Alpha(1);
        comboStringText.color = comboStringText.color.Alpha(1);
        update.AppendInterval(whiteDuring);
        update.Append(comboIntText.DOFade(0, revert - 0.3f));
        update.Join(comboStringText.DOFade(0, revert - 0.3f));
    }

    private void IncreaseCombo() {

        if(increase != null)
        {
            if (increase.IsPlaying() || increase.IsActive())
                increase.Kill();
        }

        float revert = combo.refreshLife - highToMax;

        increase = DOTween.Sequence();
        comboIntText.text = combo.combo.ToString();

        // The number snaps to highScale (1.15), eases to maxScale (1.1) over highToMax, then back
        // to 1 over the remaining revert time.
        comboIntText.transform.localScale = Vector3.one * highScale;
        increase.Append(comboIntText.transform.DOScale(maxScale, highToMax));
        increase.Append(comboIntText.transform.DOScale(1, revert));
    }
}
