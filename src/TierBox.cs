/*
 * Shows a champion's tier icon and a row of tier images lit up to that tier, and flips an Animator
 * "Float" bool on request.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TierBox : MonoBehaviour
{
    [SerializeField]
    [Range(0, 1)]
    private float fadeOutValue;

    [SerializeField]
    private Image currentTierImage;

    [SerializeField]
    private List<Image> tierImages;

    private ChampionCard champion;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void SetChampion(ChampionCard champion)
    {
        this.champion = champion;

        currentTierImage.sprite = SpriteStorage.GetTierIcon(champion.tier);

        // Image i represents tier value i + 1. For example, at tier value 3, images 0 to 2 are
        // fully opaque and the rest use fadeOutValue.
        for (int i = 0; i < tierImages.Count; i++)
        {
            var current = (Tier)(i + 1);
            tierImages[i].Fade((current <= champion.tier) ? 1f : fadeOutValue);
        }
    }

    private void Update()
    {

    }

    public void Reverse()
    {
        // This inverts whatever value the bool currently has.
        bool flag = animator.GetBool("Float");
        animator.SetBool("Float", !flag);
    }
}
