/*
 * The end-of-stage tier selection panel. Float writes the clear message, sets the current and next
 * tier icons, shows quest panels by quest state and tier, stores three callbacks and sets the
 * animator's "Float" bool. Retry, Next and Exit each invoke the callback stored by the last Float
 * call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class StageSelectPanel : MonoBehaviour {

    [SerializeField]
    private Text clearText;
    [SerializeField]
    private Image currentTierImage;
    [SerializeField]
    private Image nextTierImage;
    [SerializeField]
    private GameObject currentQuestPanel;
    [SerializeField]
    private GameObject nextQuestPanel;
    [SerializeField]
    private Text[] questTexts;
    [SerializeField]
    private GameObject retryQuestPanel;
    [SerializeField]
    private Animator animator;

    private Action OnRetry, OnNext, OnExit;

    public void Float(Tier currentTier, Quest quest, Action OnRetry, Action OnNext, Action OnExit)
    {
        // Bronze gets a general selection message. Any other tier gets a message naming the tier
        // that was cleared.
        if (currentTier != Tier.Bronze)
        {
            clearText.text = Translator.GetText("clear_tier").Replace("{tier}", Translator.GetText(currentTier.ToString()));
        }
        else
        {
            clearText.text = Translator.GetText("can_select_tier");
        }

        this.OnRetry = OnRetry;
        this.OnNext = OnNext;
        this.OnExit = OnExit;
        animator.SetBool("Float", true);

        currentTierImage.sprite = SpriteStorage.GetTierIcon(currentTier);
        // This adds one to the enum's value to get the next tier's icon.
        nextTierImage.sprite = SpriteStorage.GetTierIcon(currentTier+1);

        // With no quest, all three quest panels stay hidden and the block below is skipped.
        currentQuestPanel.gameObject.SetActive(quest != null);
        nextQuestPanel.gameObject.SetActive(quest != null);
        retryQuestPanel.gameObject.SetActive(quest != null);

        if (quest != null)
        {
            foreach (var text in questTexts)
            {
                text.text = quest.condition;
            }

            // An unfinished quest shows in each tier panel whose tier reaches its tierLimit. For
            // example, a tierLimit one above currentTier shows only the next-tier panel.
            currentQuestPanel.gameObject.SetActive(!quest.CanClear() && (quest.tierLimit <= currentTier));
            nextQuestPanel.gameObject.SetActive(!quest.CanClear() && (quest.tierLimit <= currentTier+1));
            // Retry shows only when the quest is clearable, and the two tier panels are then
            // hidden.
            retryQuestPanel.gameObject.SetActive(quest.CanClear());
        }
    }

    public void Retry()
    {
        OnRetry();
    }

    public void Next()
    {
        OnNext();
    }

    public void Exit()
    {
        OnExit();
    }
}
