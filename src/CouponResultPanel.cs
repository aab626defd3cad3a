/*
 * Static entry points on the single instance fill one of three floating panels, for gold, gems or
 * failure, and then float it; the caller chooses which panel to use.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CouponResultPanel : AdvStaticComponent<CouponResultPanel>
{
    [Header("Gold")]
    [SerializeField] FloatingUI goldPanel;
    [SerializeField] Image chImage;
    [SerializeField] Text goldText;

    [Header("Gem")]
    [SerializeField] FloatingUI gemPanel;
    [SerializeField] Text gemText;

    [Header("Fail")]
    [SerializeField] FloatingUI failPanel;
    [SerializeField] TransText failText;

    public static void Fail(string id)
    {
        instance.failText.SetId(id);
        instance.failPanel.Float();
    }

    public static void AcquireGold(string ch, int gold)
    {
        // The gold panel shows the speech sprite for the reward's ch id next to the amount.
        instance.chImage.sprite = SpriteStorage.GetSpeechSprite(ch);
        instance.goldText.SetInt(gold);
        instance.goldPanel.Float();
    }

    public static void AcquireGem(int gem)
    {
        instance.gemText.SetInt(gem);
        instance.gemPanel.Float();
    }
}
