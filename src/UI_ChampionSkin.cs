/*
 * Represents one skin card in the carousel, showing its image, a price panel while unowned, and
 * the name or buff text. SkinPanel drives Fade and Highlight, which tween alpha and scale with
 * DOTween. GetWidth reports the scaled width that SkinPanel uses for centring. Purchase checks
 * eligibility and shows a confirmation dialog. On a successful purchase it hides the price and
 * raises OnPurchased.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_ChampionSkin : MonoBehaviour
{
    [Header("Components")]
    [SerializeField]
    private FloatingMessage floatingMessage;

    [SerializeField]
    private PurchaseDialog purchaseDialog;

    [SerializeField]
    private Image skinImage;

    [SerializeField]
    private GameObject pricePanel;

    [SerializeField]
    private CreditText priceText;

    [SerializeField]
    private Text buffText;

    [Header("Params")]
    [SerializeField]
    private float nearFade;

    [SerializeField]
    private float focusingTime;

    /// <summary>
    /// This scale is used for the highlighted card, and GetWidth uses it too.
    /// </summary>
    [SerializeField]
    private float focusingSize;

    public event Action OnPurchased;

    public ChampionSkin skin { get; private set; }

    private RectTransform rectTransform;

    private CanvasGroup canvasGroup;

    private float scale;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void SetSkin(ChampionSkin skin)
    {
        this.skin = skin;
        skinImage.sprite = SpriteStorage.GetChampionFullSprite(skin.championId, skin.id);
        pricePanel.gameObject.SetActive(!skin.isPurchased);

        // A new card starts hidden and unhighlighted, which also sets scale to 1 before GetWidth
        // is used.
        this.Fade(false);
        this.Highlight(false);
        if (!skin.isPurchased)
        {
            priceText.SetCredit(skin.GetPrice());
        }
    }

    public float GetWidth()
    {
        // For example, a width of 200 at a focusingSize of 1.2 gives 240. The scale field is set
        // at once in Highlight, so this reports the target size even while the scale tween is
        // still running.
        return rectTransform.rect.width * scale;
    }

    public void Fade(bool flag)
    {
        canvasGroup.DOFade(flag ? nearFade : 0f, focusingTime);
    }

    public void Highlight(bool flag, bool isInitialize = false)
    {
        if (flag)
        {
            // The name is shown alone, or together with the buff's content when the skin has a
            // buff.
            if (skin.HasBuff())
            {
                buffText.text = $"{skin.GetName()} : {skin.buff.GetContent()}";
            }
            else
            {
                buffText.text = skin.GetName();
            }
        }

        scale = flag ? focusingSize : 1f;
        // Only the highlighted card leaves its child controls interactable.
        canvasGroup.interactable = flag;
        // During initialisation the scale is applied with zero duration, so the card does not
        // visibly grow.
        if (!isInitialize)
            transform.DOScale(scale, focusingTime);
        else
            transform.DOScale(scale, 0f);
        canvasGroup.DOFade(flag ? 1f : nearFade, focusingTime);
    }

    public void Purchase()
    {
        if (!skin.CanPurchased())
        {
            floatingMessage.Float(Translator.GetText("cant_purchase"), null);
            return;
        }
           
        purchaseDialog.Float(skin.GetPrice(), () =>
        {
            // If the purchase fails, the price panel stays visible and no event is raised.
            if (!skin.Purchase())
            {
                return;
            }
            pricePanel.gameObject.SetActive(false);
            // SkinPanel handles this by moving to this skin, which now passes the purchased check
            // and gets saved.
            OnPurchased?.Invoke();
        }, null);
    }
}
