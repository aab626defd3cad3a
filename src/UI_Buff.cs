/*
 * Shows the icon of the active buff, a radial timer for timed buffs, and a name and description
 * panel that pops in, holds, then fades out with DOTween. The panel tween is held in a static
 * field, so showing a buff on any widget stops a panel still playing from another.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.Utilities;
using DG.Tweening;
using Sirenix.OdinInspector;

public class UI_Buff : SerializedMonoBehaviour
{
    [SerializeField] private Image buffImage = null;
    [SerializeField] private CanvasGroup buffPanel = null;
    [SerializeField] private Image timer = null;

    [HeaderAttribute("Buff Panel")]
    [SerializeField] private float floatingTime = 1.0f;
    [SerializeField] private float closingTime = 1.0f;
    [SerializeField] private Text buffNameText = null;
    [SerializeField] private Text buffContentText = null;

    private static Sequence floating;

    private Buff buff;

    public void SetBuff(Buff buff)
    {
        this.buff = buff;

        timer.gameObject.SetActive(buff.hasDuring);
        
        buffImage.sprite = timer.sprite = buff.GetSprite();

        FloatBuffPanel();
    }

    private void Update()
    {
        // Buffs without a duration have no timer to fill.
        if(buff == null || !buff.hasDuring)
            return;

        // The fill grows as time runs out. For example, during 10 with remainingTime 4 gives 1 -
        // 0.4 = 0.6.
        timer.fillAmount = 1 - buff.remainingTime / buff.during;
    }

    public void FloatBuffPanel()
    {

        buffNameText.text = buff.GetName();
        buffContentText.text = buff.GetContent();

        // Only a tween that is still playing is killed, so a finished one is simply replaced.
        if(floating != null)
            if(floating.IsPlaying())
                floating.Kill();

        buffPanel.gameObject.SetActive(true);
        // The shared panel is moved under this widget and placed 10 units below it.
        buffPanel.transform.SetParent(transform);
        buffPanel.transform.localPosition = Vector3.down * 10;

        // The sequence snaps to fully visible, waits floatingTime, fades out over closingTime,
        // then deactivates the panel.
        var sequence = DOTween.Sequence();
        sequence.Append(buffPanel.DOFade(1, 0));
        sequence.AppendInterval(floatingTime);
        sequence.Append(buffPanel.DOFade(0, closingTime));
        sequence.OnComplete(()=>{buffPanel.gameObject.SetActive(false);});

        floating = sequence;
    }
}
