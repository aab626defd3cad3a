/*
 * Shows the buy panel for one locked champion: its name, full sprite, price and one condition row
 * per purchase condition. SetChampion rebuilds the rows each time it is called; Purchase checks
 * eligibility, confirms the price in a dialog and hides the panel when the purchase succeeds.
 */
using System.Collections.Generic;
using MiniGame;
using UnityEngine;
using UnityEngine.UI;

public class UI_PurchasePanel : MonoBehaviour
{
    [Header("Floating UI")]
    [SerializeField] private FloatingMessage floatingMessage;
    [SerializeField] private PurchaseDialog purchaseDialog;

    [Header("Target Champion")]
    [SerializeField] private Text championName;
    [SerializeField] private Image championImage;
    [SerializeField] private CreditText priceText;

    [Header("Conditions")]
    [SerializeField] private Transform conditionHolder;
    [SerializeField] private UI_ChampionPurchaseCondition conditionPrefab;

    [SerializeField] private GameObject purchaseConditionPanel;

    private ChampionCard champion;
    private List<UI_ChampionPurchaseCondition> conditions;

    public void SetChampion(ChampionCard champion)
    {
        this.champion = champion;

        // Sprite 변경
        championName.text = champion.GetName();
        championImage.sprite = SpriteStorage.GetChampionFullSprite(champion.id, "normal");

        // The list is created on first use and reused afterwards.
        conditions = conditions ?? new List<UI_ChampionPurchaseCondition>();

        // Rows from the previous champion are destroyed before new ones are built, so rows never
        // pile up when the panel is reused.
        foreach (var condition in conditions)
        {
            Destroy(condition.gameObject);
        }
        conditions.Clear();

        foreach (var condition in champion.purchaseConditions)
        {
            var instance = Instantiate(conditionPrefab, conditionHolder);
            // Rows are named after the condition, e.g. championId "jx" at tier 2 gives "jx(2)".
            instance.name = string.Format("{0}({1})", condition.championId, condition.tier);
            instance.gameObject.SetActive(true);
            instance.SetCondition(condition);
            conditions.Add(instance);
        }

        priceText.SetCredit(champion.GetPrice());
    }

    public void Purchase()
    {
        if (!champion.CanPurchased())
        {
            floatingMessage.Float(Translator.GetText("cant_purchase"), null);
            return;
        }

        purchaseDialog.Float(champion.GetPrice(), () =>
        {
            if (!champion.Purchase()) return;
            // The panel hides only when Purchase returns true; on failure it stays open.
            gameObject.SetActive(false);
        }, null);
    }
}
