/*
 * Shows one quest entry in the list: title, filled condition with progress, reward, tier limit and
 * a border that marks whether the quest can be cleared. SetQuest moves the progress and clear
 * handlers from the old quest to the new one. On clear, it plays the clear animation and the
 * quest's script. Clicking opens the quest in the detail panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Quest : MonoBehaviour
{
    public Quest quest { get; private set; }

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text conditionText;
    /// <summary>
    /// Placeholders are champion name, condition, progress and max, e.g. "[Name] Defeat slimes
    /// (3/5)".
    /// </summary>
    [Header("Text")]
    [SerializeField]
    private string conditionForm = "[{0}] {1} <color=white>({2}/{3})</color>";

    [SerializeField]
    private CreditText rewardText;

    [SerializeField]
    private string tierLimitForm = "{0} ▲";
    [Header("Limit")]
    [SerializeField]
    private Text tierLimitText;

    [Header("Border")]
    [SerializeField]
    private Image isStartedBorder;
    [SerializeField]
    private Image canClearBorder;
    private IEnumerable<Image> GetBorders()
    {
        yield return isStartedBorder;
        yield return canClearBorder;
    }

    [Header("Detail")]
    [SerializeField]
    private UI_Quest_Detail detailPanel;

    [Header("Tutorial")]
    [SerializeField]
    private GameObject stagetutorial;

    /// <summary>
    /// Unsubscribing before the swap keeps a reused entry from reacting to the previous quest's
    /// events.
    /// </summary>
    public void SetQuest(Quest quest)
    {
        RemoveEvent();
        this.quest = quest;
        AddEvent();

        titleText.text = quest.title;
        conditionText.text = quest.condition;
        rewardText.SetCredit(quest.reward);

        // The tier text is hidden for UnRanked, and otherwise filled and coloured with that tier's
        // colour.
        tierLimitText.gameObject.SetActive(quest.tierLimit != Tier.UnRanked);
        if(quest.tierLimit != Tier.UnRanked)
        {
            string text = string.Format(tierLimitForm, Translator.GetText(quest.tierLimit.ToString()));
            text = text.Fill(TierTable.GetColor(quest.tierLimit));
            tierLimitText.text = text;
        }

        // Both borders are hidden first; UpdateState then turns on exactly one, based on CanClear.
        GetBorders().ForEach(b => b.gameObject.SetActive(false));
        UpdateState();
    }

    private void AddEvent()
    {
        this.quest.OnUpdateProgress += UpdateState;
        this.quest.OnClear += PlayScript;
    }

    private void RemoveEvent()
    {
        if (quest == null)
            return;

        this.quest.OnUpdateProgress -= UpdateState;
        this.quest.OnClear -= PlayScript;
    }

    private void OnDestroy()
    {
        RemoveEvent();
    }

    /// <summary>
    /// Quest "101" appends a callback that opens the stage tutorial when the script finishes; other
    /// quests pass a no-op callback.
    /// </summary>
    private void PlayScript()
    {
        ClearAnimation.Float();

        Action cb = () => { };
        if(quest.id == "101")
        {
            cb += () =>
            {
                stagetutorial.gameObject.SetActive(true);
            };
        }
        SpeechDialog.FloatScript(quest.scriptId, cb, false);
    }

    private void UpdateState()
    {
        conditionText.text = string.Format(conditionForm, Translator.GetText(quest.championId), quest.condition, quest.progress, quest.max);
        isStartedBorder.gameObject.SetActive(!quest.CanClear());
        canClearBorder.gameObject.SetActive(quest.CanClear());
    }

    public void OnClick()
    {
        detailPanel.Float(quest);
    }
}
