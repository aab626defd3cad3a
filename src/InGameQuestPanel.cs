/*
 * Shows the progress of one quest on an in-game panel. SetQuest hides the panel if the quest is
 * already clearable, moves the OnUpdateProgress subscription from the previous quest to the new
 * one, and then refreshes the display. Each refresh tints every title and writes either the
 * success text or the condition with a "(progress/max)" count. canClear remembers whether the
 * quest has been seen as clearable, so the clear sound plays once per quest.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameQuestPanel : StaticPrefab<InGameQuestPanel>
{
    [SerializeField]
    private Color originColor;
    [SerializeField]
    private Color clearColor;
    [SerializeField]
    Text[] titles;
    [SerializeField]
    Text maxText;
    [SerializeField]
    Text minText;
    string condition;
    Quest quest;

    bool canClear;

    public void SetQuest(Quest quest)
    {
        canClear = quest.CanClear();
        if (canClear)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
        // Detach from the old quest before replacing it; otherwise the old quest's progress
        // updates would keep rewriting this panel.
        RemoveEvent();
        this.quest = quest;
        AddEvent();
        condition = quest.condition;
        UpdateText();
    }
    void AddEvent()
    {
        quest.OnUpdateProgress += UpdateText;
    }
    void RemoveEvent()
    {
        if (quest == null) return;
        quest.OnUpdateProgress -= UpdateText;
    }
    private void OnDestroy()
    {
        RemoveEvent();
    }

    void UpdateText()
    {
        foreach (var title in titles)
        {
            // Titles use clearColor once the quest is clearable and originColor before that.
            title.color = !quest.CanClear() ? originColor : clearColor;
        }


        if (quest.CanClear())
        {
            // Only the first refresh that finds the quest clearable plays "clear". A quest that
            // was already clearable when SetQuest ran never plays it.
            if (!canClear)
            {
                canClear = true;
                AudioManager.PlaySound("clear");
            }

            maxText.text = minText.text =
                Translator.GetText("quest_success");
        }
        else
        {
            // This plays on every refresh that is not clearable, including the first one from
            // SetQuest.
            AudioManager.PlaySound("quest_each");

            // For example, progress 3 with max 10 formats as "(3/10)", which then goes through
            // Fill with "white".
            string progressText =
                string.Format("({0}/{1})", quest.progress, quest.max)
                .Fill("white");
            string conditionText = " " + condition + " " + progressText;
            minText.text = progressText;
            maxText.text = conditionText;
        }
    }
}
