/*
 * Displays the running quest checker. A static hook registered at load forwards each started
 * checker to the singleton instance, which sets the title, binds condition, current and max into
 * the condition text and subscribes to state changes. On each state change it plays the success or
 * fail sound and shows only the condition, success or fail text that matches the new state.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestCheckerUI : AdvStaticComponent<QuestCheckerUI>
{
    [SerializeField]
    private Text titleText, successText, failText;
    [SerializeField]
    private TransText conditionText;
    [SerializeField]
    private AudioClip successSound, failSound;

    [RuntimeInitializeOnLoadMethod]
    private static void _Initialize()
    {
        Quest.OnStartQuestChecker += _CheckStart;
    }
    private static void _CheckStart(QuestChecker checker)
    {
        instance.CheckStart(checker);
    }
    private void CheckStart(QuestChecker checker)
    {
        titleText.text = checker.title;
        checker.state.OnUpdate += (state) =>
        {
            if(state == QuestChecker.State.Success)
            {
                AudioManager.PlaySound(successSound);
            }
            if(state == QuestChecker.State.Fail)
            {
                AudioManager.PlaySound(failSound);
            }
            conditionText.gameObject.SetActive(state == QuestChecker.State.Progressing);
            successText.gameObject.SetActive(state == QuestChecker.State.Success);
            failText.gameObject.SetActive(state == QuestChecker.State.Fail);
        };
        conditionText.AddParam("condition", checker.condition);
        conditionText.AddParam("current", checker.current);
        conditionText.AddParam("max", checker.max);
    }
    private void Update()
    {
        // Rebuilds the condition text every frame so that changes to current appear.
        conditionText.ForceUpdate();
    }
}
