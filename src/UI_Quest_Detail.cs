/*
 * Shows the detail panel for one selected quest: title, content, condition with progress, state
 * label, reward, tier and champion limits, and a monster picture. Float binds the quest and fills
 * the static fields, while UpdateState refreshes what depends on progress and picks the start
 * button by quest subtype. The buttons open an event or tier stage through WorldMap and close the
 * enclosing FloatingUI, replay the quest script, or confirm and clear the quest.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Quest_Detail : MonoBehaviour
{
    [SerializeField]
    private FloatingDialog dialog;

    [SerializeField]
    private UI_Player stageScene;

    [SerializeField]
    private string conditionForm = "{0} <color=white>({1}/{2})</color>";
    [Header("Texts")]
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text contentText;
    [SerializeField]
    private Text conditionText;
    [SerializeField]
    private Text clearText;

    [Header("State")]
    [SerializeField]
    private Color clearableColor;
    [SerializeField]
    private Color progressingColor;
    [SerializeField]
    private Text stateText;

    [Header("Credit")]
    [SerializeField]
    private CreditText rewardText;

    [Header("Button")]
    [SerializeField]
    private Button clearButton;

    [SerializeField]
    private Button btn_tierStage;
    [SerializeField]
    private Button btn_eventStage;
    
    [SerializeField]
    private TierStartButton tierStartButton;
    /// <summary>
    /// Set by UpdateState to the button that starts this quest's stage, or null for quest types
    /// without a stage.
    /// </summary>
    private Button startButton;

    [SerializeField]
    private Button replayButton;

    [SerializeField]
    private string tierLimitForm = "{0} ▲";
    [Header("Limit")]
    [SerializeField]
    private Text tierLimitText;

    [SerializeField]
    private Image championLimitImage;

    [SerializeField]
    private Image monsterImage;

    [Header("Tutorial")]
    [SerializeField]
    private GameObject rewardTutorial;

    private void Awake()
    {
        btn_eventStage.onClick.AddListener(StartEventStage);
        clearButton.onClick.AddListener(() =>
        {
            // The lambda reads quest when clicked, so the confirmation clears whichever quest is
            // shown then.
            dialog.Float(Translator.GetText("ask_clear_quest"), quest.Clear);
        });
        replayButton.onClick.AddListener(Replay);
    }

    /// <summary>
    /// Replay and ReplaySpeech differ only in the third flag passed to FloatScript.
    /// </summary>
    private void Replay()
    {
        SpeechDialog.FloatScript(quest.scriptId, null, false);
    }

    public void StartEventStage()
    {
        var stage = StaticComponent<WorldMap>.instance;
        stage.FloatQuestStage(quest.id);

        GetComponentInParent<FloatingUI>().Close();
    }

    /// <summary>
    /// The tier comes from the tier button's current selection, not from the quest's tier limit.
    /// </summary>
    private void StartTierStage()
    {
        var stage = StaticComponent<WorldMap>.instance;
        stage.FloatTierStage(quest.championId, tierStartButton.tier);

        GetComponentInParent<FloatingUI>().Close();
    }

    public void ReplaySpeech()
    {
        SpeechDialog.FloatScript(quest.scriptId, null, true);
    }

    private Quest quest;

    /// <summary>
    /// The progress handler moves from the old quest to the new one first, so only the shown quest
    /// refreshes this panel.
    /// </summary>
    public void Float(Quest quest, bool floatScript = false)
    {
        RemoveEvent();
        this.quest = quest;
        AddEvent();

        titleText.text = quest.title;
        contentText.text = quest.content;

        tierLimitText.gameObject.SetActive(quest.tierLimit != Tier.UnRanked);
        if (quest.tierLimit != Tier.UnRanked)
        {
            string text = string.Format(tierLimitForm, Translator.GetText(quest.tierLimit.ToString()));
            text = text.Fill(TierTable.GetColor(quest.tierLimit));
            tierLimitText.text = text;
        }

        // The champion thumbnail appears whenever the quest names a champion.
        championLimitImage.gameObject.SetActive(quest.championId != string.Empty);
        if (quest.championId != string.Empty)
        {
            championLimitImage.sprite = SpriteStorage.GetChampionThumbNail(quest.championId);
        }

        rewardText.SetCredit(quest.reward);

        btn_eventStage.gameObject.SetActive(false);
        btn_tierStage.gameObject.SetActive(false);

        if(floatScript)
            SpeechDialog.FloatScript(quest.scriptId, null, true);

        // The reward tutorial appears for quest "101" only once it can be cleared.
        if (quest.id == "101" && quest.CanClear())
        {
            rewardTutorial.gameObject.SetActive(true);
        }

        UpdateState();
    }

    private void AddEvent()
    {
        this.quest.OnUpdateProgress += UpdateState;
    }

    private void RemoveEvent()
    {
        if (quest == null)
            return;

        this.quest.OnUpdateProgress -= UpdateState;
    }

    private void OnDestroy()
    {
        RemoveEvent();
    }

    private void UpdateState()
    {
        conditionText.text = string.Format(conditionForm, quest.condition, quest.progress, quest.max);

        clearButton.gameObject.SetActive(quest.CanClear());

        // The label and colour switch together between "progressing" and "can clear".
        stateText.text = Translator.GetText(!quest.CanClear() ? "progressing" : "can clear");
        stateText.color = !quest.CanClear() ? progressingColor : clearableColor;
        startButton = null;
        btn_eventStage.gameObject.SetActive(false);
        btn_tierStage.gameObject.SetActive(false);

        // Scene quests start an event stage, and tier clear, kill, hit limit, time limit and item
        // quests start a tier stage for the quest's champion. Other subtypes get no start button.
        if (quest is Quest_Scene)
            startButton = btn_eventStage;
        if (quest is Quest_TierClear || quest is Quest_Kill || quest is Quest_HitLimit || quest is Quest_TimeLimit || quest is Quest_Item)
        {
            startButton = btn_tierStage;
            tierStartButton.SetChampionCard(quest.GetChampion(), StartTierStage, quest.tierLimit);

            tierStartButton.SetTier(quest.tierLimit);
        }

        // Kill and item quests show their monster; the sprite is set only when a monster id is
        // present.
        monsterImage.gameObject.SetActive(quest is Quest_Kill || quest is Quest_Item);
        string monsterId = null;
        if (quest is Quest_Kill)
            monsterId = (quest as Quest_Kill).monsterId;
        if (quest is Quest_Item)
            monsterId = (quest as Quest_Item).monsterId;

        if (!string.IsNullOrEmpty(monsterId))
            monsterImage.sprite = SpriteStorage.GetMonster(monsterId);

        // The start button is hidden once the quest can be cleared, leaving the clear button in
        // its place.
        if (startButton != null)
            startButton.gameObject.SetActive(!quest.CanClear());
    }
    
    public void Clear()
    {
        quest.Clear();
    }
}
