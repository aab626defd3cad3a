/*
 * Lets the player pick a tier, then start. SetChampionCard stores the champion, a lower tier bound
 * and a start callback, and then shows that bound. Left and right step the tier, and SetTier
 * refreshes the label, its colour and the enabled state of all three buttons. SetTier also
 * restarts the label's fade-in.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TierStartButton : MonoBehaviour
{
    [SerializeField]
    private Text tierText;

    [SerializeField]
    private Button startButton, leftButton, rightButton;

    public Tier tier { get; private set; }
    private ChampionCard champion;
    private Tier tierLimit;

    private Tweener fading;

    private Action OnStart;

    private const Tier MAX_TIER = Tier.Challenger;

    private void Awake()
    {
        startButton.onClick.AddListener(() =>
        {
            OnStart?.Invoke();
        });

        leftButton.onClick.AddListener(() =>
        {
            // The listener checks only the Tier.IV floor; the tierLimit floor is enforced by
            // leftButton.interactable in SetTier.
            if (Tier.IV < tier)
                SetTier(tier - 1);
        });
        rightButton.onClick.AddListener(() =>
        {
            if (tier < MAX_TIER)
                SetTier(tier + 1);
        });
    }

    public void SetChampionCard(ChampionCard champion, Action OnStart, Tier tierLimit = Tier.UnRanked)
    {
        this.champion = champion;
        this.tierLimit = tierLimit;
        this.OnStart = OnStart;

        SetTier(tierLimit);
    }

    public void SetTier(Tier tier)
    {
        // This caps the tier at Challenger; there is no lower clamp here.
        tier = (Tier)Mathf.Min((int)tier, (int)MAX_TIER);
        this.tier = tier;
        tierText.text = Translator.GetText(tier.ToString());
        tierText.color = TierTable.GetColor(tier);

        // Whether the start button is enabled depends on tierLimit, not on the currently shown
        // tier.
        startButton.interactable = champion.CanStart(tierLimit);
        leftButton.interactable = (Tier.IV < tier && tierLimit < tier);
        // Right is enabled only when the champion can start at the next tier.
        rightButton.interactable = (tier < MAX_TIER && champion.CanStart(tier + 1));

        // Fading
        if (fading != null && fading.IsPlaying())
        {
            fading.Kill();
        }
        // The alpha is reset to 0 and then faded to 1 over 0.6 s. Any earlier fade is killed first
        // so that two tweens do not drive the same colour.
        tierText.color = tierText.color.Alpha(0f);
        fading = tierText.DOFade(1f, 0.6f);
    }
}
