/*
 * Lists the player's main quests using pooled UI_Quest entries and keeps a detail panel pointed at
 * a selected quest. It subscribes to the player's new-quest event and to each listed quest's
 * OnClear. A clear calls Float, which detaches those OnClear handlers, rebuilds the list and shows
 * the first main quest. On Awake the panel opens itself when any main quest is already clearable.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class UI_QuestList : MonoBehaviour
{
    [SerializeField]
    private FloatingUI panel;

    [SerializeField]
    private Transform holder;
    [SerializeField]
    private UI_Quest questTemplate;

    [SerializeField]
    private UI_Quest_Detail detailPanel;

    private GameObjectPool<UI_Quest> questPool;

    private List<UI_Quest> questUIs;

    [SerializeField]
    private SpeechDialog speechDialog;

    [SerializeField]
    private AudioClip floatingSound;

    private Player_Quest questPlayer;

    private void Update()
    {

    }

    private void Awake()
    {   
        questUIs = new List<UI_Quest>();
        // Instances are parented under holder and hidden on creation; the second callback records
        // each instance in questUIs so Float can hide and reset them.
        questPool = new GameObjectPool<UI_Quest>(questTemplate, 5, instance =>
        {
            instance.transform.SetParent(holder, false);
            instance.gameObject.SetActive(false);
        }, instance =>
        {
            questUIs.Add(instance);
        });
        questTemplate.gameObject.SetActive(false);

        questPlayer = AdvStaticComponent<Player>.instance.quest;
        questPlayer.OnNewQuest += AddQuest;

        // 클리어 가능한 퀘스트가 존재하면 자동으로 퀘스트 출력해줘요 ㅎㅎ
        if(questPlayer.mainQuests.Any(q=>q.CanClear()))
        {
            Float();
            AudioManager.PlaySound(floatingSound);
        }
    }

    /// <summary>
    /// Detaching Float from the old entries first stops repeated rebuilds, since AddQuest attaches
    /// it again. The final detail call requires at least one main quest, or indexing [0] throws.
    /// </summary>
    public void Float()
    {
        foreach (var ui in questUIs)
            ui.quest.OnClear -= Float;
            
        panel.Float();

        questUIs.ForEach(ui => ui.gameObject.SetActive(false));
        questUIs.Clear();

        questPlayer.mainQuests.ForEach(AddQuest);

        detailPanel.Float(questPlayer.mainQuests[0]);
    }

    public void Select(Quest quest)
    {
        detailPanel.Float(quest);
    }

    public void Select(UI_Quest quest)
    {
        detailPanel.Float(quest.quest);
    }

    /// <summary>
    /// Removes every handler this list attached, so destroyed UI isn't called by quests that live
    /// on.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var ui in questUIs)
            ui.quest.OnClear -= Float;

        questPlayer.OnNewQuest -= AddQuest;
    }

    /// <summary>
    /// Each added quest also becomes the detail panel's quest, so after a rebuild through Float the
    /// panel briefly shows the last quest until Float shows the first.
    /// </summary>
    private void AddQuest(Quest quest)
    {
        var instance = questPool.GetPooledObject();
        instance.SetQuest(quest);

        if (quest.CanClear())
            Select(instance);
        quest.OnClear += Float;

        detailPanel.Float(quest);
    }
}
