/*
 * Shows one purchase condition: the required champion's thumbnail, the required tier border, and a
 * check mark once the condition is cleared. It subscribes to OnClear only while the condition is
 * still uncleared. The handler is removed either when it fires or when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ChampionPurchaseCondition : MonoBehaviour
{
    [SerializeField]
    private Image championImage;

    [SerializeField]
    private Image tierBorder;

    [SerializeField]
    private GameObject check;

    private ChampionCard.PurchaseCondition condition;

    public void SetCondition(ChampionCard.PurchaseCondition condition)
    {
        this.condition = condition;
        // The GameObject is renamed from the champion id and tier, so entries can be told apart in
        // the hierarchy.
        name = $"{condition.championId}({condition.tier})";
        championImage.sprite = SpriteStorage.GetChampionThumbNail(condition.championId);
        tierBorder.sprite = SpriteStorage.GetTierBorder(condition.tier);
        check.gameObject.SetActive(condition.isCleared);

        if (!condition.isCleared)
        {
            condition.OnClear += OnClear;
        }
    }

    private void OnDestroy()
    {
        if (condition != null)
        {
            condition.OnClear -= OnClear;
        }
    }

    private void OnClear()
    {
        // The handler detaches itself first, so it acts only once.
        condition.OnClear -= OnClear;
        check.gameObject.SetActive(true);
    }
}
