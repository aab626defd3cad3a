/*
 * Shows one upgrade slot: icon, level, gauge, price, max-level marker and locked state, with a
 * button to level it up. SetUpgrade binds an Upgrade and refreshes everything at once through its
 * OnPurchased event. Awake also starts UniRx streams that poll the bound upgrade every frame and
 * push only changed values to the widgets, so the view keeps up with changes that raise no event.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UI_Upgrade : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private Text levelText;

    [Header("Upgrade")]
    [SerializeField] private Text priceText;
    [SerializeField] private Slider guage;
    [SerializeField] private Button purchaseButton;
    [SerializeField] private GameObject maxImage;
    [SerializeField] private Text contentText;

    [Header("Unlock")]
    [SerializeField] private GameObject unlockPanel;
    [SerializeField] private Text unlockTierText;

    public Upgrade upgrade { get; private set; }

    public void SetUpgrade(UI_Player player, Upgrade upgrade)
    {
        // The handler is removed from the previous upgrade first, so a reused slot does not keep
        // refreshing from an upgrade it no longer shows.
        if (this.upgrade != null) this.upgrade.OnPurchased -= UpdateContent;

        this.upgrade = upgrade;
        this.upgrade.OnPurchased += UpdateContent;
        // Refreshes immediately instead of waiting for the next purchase or frame.
        UpdateContent();
    }

    private void OnDestroy()
    {
        if (upgrade == null) return;

        upgrade.OnPurchased -= UpdateContent;
    }

    private void UpdateContent()
    {
        contentText.text = upgrade.GetContent();

        icon.sprite = SpriteStorage.GetUpgradeIcon(upgrade.id);
        levelText.text = string.Empty + upgrade.level;
        guage.maxValue = upgrade.GetMaxLevel();
        guage.value = upgrade.level;
        purchaseButton.interactable = upgrade.CanPurchased();
        unlockPanel.gameObject.SetActive(!upgrade.IsUnlocked());
        unlockTierText.text = upgrade.GetUnlockTier().ToString();
    }

    /// <summary>
    /// Each stream skips frames until an upgrade is bound, then emits only when its watched value
    /// changes; AddTo disposes the stream together with this component.
    /// </summary>
    private void Awake()
    {
        Observable.EveryUpdate()
            .SkipWhile(_ => upgrade == null)
            .DistinctUntilChanged(_ => upgrade.id)
            .Subscribe(_ =>
            {
                icon.sprite = SpriteStorage.GetUpgradeIcon(upgrade.id);
            })
            .AddTo(this);

        Observable.EveryUpdate()
            .SkipWhile(_ => upgrade == null)
            .DistinctUntilChanged(_ => upgrade.GetMaxLevel())
            .Subscribe(_ =>
            {
                guage.maxValue = upgrade.GetMaxLevel();
            })
            .AddTo(this);

        Observable.EveryUpdate()
            .SkipWhile(_ => upgrade == null)
            .DistinctUntilChanged(_ => upgrade.level)
            .Subscribe(_ =>
            {
                levelText.text = string.Empty + upgrade.level;
                guage.value = upgrade.level;
            })
            .AddTo(this);

        Observable.EveryUpdate()
            .SkipWhile(_ => upgrade == null)
            .Select(_ => upgrade.IsMaxLevel() ? 9999 : (int)upgrade.GetPrice())
            .DistinctUntilChanged()
            .SubscribeToText(priceText)
            .AddTo(this);

        Observable.EveryUpdate()
            .SkipWhile(_ => upgrade == null)
            .Select(_ => upgrade.CanPurchased())
            .DistinctUntilChanged()
            .Subscribe(canPurchased =>
            {
                purchaseButton.interactable = canPurchased;
            })
            .AddTo(this);

        // The max-level marker is set only by this stream, not by UpdateContent.
        Observable.EveryUpdate()
            .SkipWhile(_ => upgrade == null)
            .DistinctUntilChanged(_ => upgrade.IsMaxLevel())
            .Subscribe(_ =>
            {
                maxImage.gameObject.SetActive(upgrade.IsMaxLevel());
            })
            .AddTo(this);

        Observable.EveryUpdate()
            .SkipWhile(_ => upgrade == null)
            .Select(_ => upgrade.IsUnlocked())
            .DistinctUntilChanged()
            .Subscribe(flag =>
            {
                unlockPanel.gameObject.SetActive(!flag);
            })
            .AddTo(this);

        Observable.EveryUpdate()
            .SkipWhile(_ => upgrade == null)
            .Select(_ => upgrade.GetUnlockTier())
            .DistinctUntilChanged()
            .SubscribeToText(unlockTierText)
            .AddTo(this);
    }

    public void LevelUp()
    {
        // The sound plays only when the purchase succeeds.
        if (!upgrade.Purchase()) return;
        AudioManager.PlaySound("upgrade");
    }
}
