/*
 * Tracks tutorial progress in PlayerPrefs, one int per tutorial id, and shows the matching store
 * UI. A missing key reads as Wait. TryStartTutorial moves any tutorial that is not Cleared to
 * Playing, and both clear methods write Cleared. Each of these refreshes the instance's UI if one
 * exists, and Initialize refreshes it on startup. UpdateTutorial shows each registered object
 * while its tutorial is Playing, and shows the shared panel if any is Playing.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System.Linq;

public class StoreTutorial : StaticComponent<StoreTutorial>
{
    public enum State
    {
        Wait, Playing, Cleared
    }
    public const string QUEST = "QUEST";

    [SerializeField]
    private GameObject tutorialPanel;

    [Header("Else")]
    [SerializeField]
    private GameObject questObject;
    [Header("Champion Purchase")]
    [SerializeField]
    private GameObject cpTutorial;
    [SerializeField]
    private UI_PurchasePanel cpPanel;

    static bool tryStartTutorial = false;
    public static State GetTutorial(string tutorialId)
    {
        // The stored int is cast straight back, with Wait 0, Playing 1 and Cleared 2.
        var state = PlayerPrefs.GetInt(tutorialId, (int)State.Wait);
        return (State)state;
    }

    public static void TryStartTutorial(string tutorialId)
    {
        var state = GetTutorial(tutorialId);
        // A cleared tutorial stays Cleared, so starting it again has no effect.
        if (state != State.Cleared)
        {
            PlayerPrefs.SetInt(tutorialId, (int)State.Playing);
        }
        tryStartTutorial = true;
        // With no instance yet, only the stored state changes. Initialize applies it when the
        // instance starts.
        if (instance != null)
        {
            instance.UpdateTutorial();
        }
    }
    public static void ClearTutorial_(string tutorialId)
    {
        PlayerPrefs.SetInt(tutorialId, (int)State.Cleared);
        if (instance != null)
        {
            instance.UpdateTutorial();
        }
    }
    public void ClearTutorial(string tutorialId)
    {
        PlayerPrefs.SetInt(tutorialId, (int)State.Cleared);
        UpdateTutorial();
    }


    protected override void Initialize()
    {
        base.Initialize();
        UpdateTutorial();
    }

    public void FloatJinxPurchase()
    {
        cpTutorial.gameObject.SetActive(false);
        cpPanel.gameObject.SetActive(true);
        cpPanel.SetChampion(Player.instance.GetChampion("jx"));
        // The panel is opened, given the "jx" champion and told to purchase in one step.
        cpPanel.Purchase();
    }

    public void UpdateTutorial()
    {
        Dictionary<string, GameObject> tutorials = new Dictionary<string, GameObject>();
        // Only QUEST is registered, so the tutorial panel's visibility currently follows the quest
        // tutorial alone.
        tutorials.Add(QUEST, questObject);
        foreach (var pair in tutorials)
        {
            pair.Value.gameObject.SetActive(GetTutorial(pair.Key) == State.Playing);
        }
        bool showTutorialPanel = tutorials.Keys.Any(
            tuto => GetTutorial(tuto) == State.Playing
            );
        tutorialPanel.gameObject.SetActive(showTutorialPanel);
    }
}
