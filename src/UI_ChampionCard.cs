/*
 * Displays one champion as a card showing its name, tier text, colour and border, a locked or
 * unlocked thumbnail, and a selection marker. Awake shows a placeholder. SetChampion fills in the
 * real values and subscribes to the champion's tier and purchase events, so the card updates live.
 * OnDestroy removes those handlers from the last champion set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_ChampionCard : MonoBehaviour
{
    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text tierText;

    [SerializeField]
    private Image tierBorder;

    [SerializeField]
    private Image thumbNail;

    [SerializeField]
    private Image selected;

    public ChampionCard champion { get; private set; }

    private void Awake()
    {
        nameText.text = string.Empty;
        tierText.text = string.Empty;
        tierBorder.sprite = SpriteStorage.GetTierBorder(Tier.UnRanked);
        // The placeholder uses the locked thumbnail for the key "who".
        thumbNail.sprite = SpriteStorage.GetLockedChampionThumbNail("who");
    }

    public void Select(bool flag)
    {
        selected.gameObject.SetActive(flag);
    }

    public void SetChampion(ChampionCard champion)
    {
        this.champion = champion;
        UpdateAll();
        // These handlers stay attached until OnDestroy.
        champion.OnUpdateTier += UpdateTier;
        champion.OnPurchased += UpdateThumbNail;
    }

    private void OnDestroy()
    {
        // This covers cards destroyed before SetChampion was ever called.
        if (champion == null) return;
        champion.OnUpdateTier -= UpdateTier;
        champion.OnPurchased -= UpdateThumbNail;
    }

    private void UpdateAll()
    {
        UpdateName();
        // The tier is passed explicitly because OnUpdateTier supplies the new tier as an argument
        // to the same method.
        UpdateTier(champion.tier);
        UpdateThumbNail();
    }

    private void UpdateName()
    {
        nameText.text = champion.GetName();
    }

    private void UpdateTier(Tier tier)
    {
        tierText.text = Translator.GetText(tier.ToString());
        tierText.color = TierTable.GetColor(tier);
        tierBorder.sprite = SpriteStorage.GetTierBorder(tier);
    }

    private void UpdateThumbNail()
    {
        // Purchase state chooses between the normal and the locked thumbnail.
        if (champion.isPurchased)
        {
            thumbNail.sprite = SpriteStorage.GetChampionThumbNail(champion.id);
        }
        else
        {
            thumbNail.sprite = SpriteStorage.GetLockedChampionThumbNail(champion.id);
        }
    }
}
