/*
 * Defines the base quest model that quest rows from QuestTable turn into live objects. Generate
 * picks a subclass from the row's type string, and the subclass supplies the max progress value.
 * Subclasses raise progress through AddProgress, which fires OnUpdateProgress for the UI. Clear
 * checks CanClear, then Clear_ fires OnClear and pays the reward. Only the id and progress are
 * saved, and loading restores progress alone.
 */
using System;
using System.Collections.Generic;

public abstract class Quest : ISave
{
    public readonly string id;
    public readonly string[] nids;
    public readonly string championId;
    public readonly Tier tierLimit;
    public readonly Credit reward;
    /// <summary>
    /// Script key passed to SpeechDialog.FloatScript, for example "quest_101" for id "101".
    /// </summary>
    public readonly string scriptId;

    /// <summary>
    /// Maps a placeholder name in the condition template to a text id or literal value that fills
    /// it.
    /// </summary>
    private Dictionary<string, object> conditionParamIds;

    private readonly string type;
    public readonly int max;

    /// <summary>
    /// Current count toward max; CanClear compares it with max and the UI shows it as progress/max.
    /// </summary>
    public Updatable<int> progress;

    protected QuestChecker checker;

    public Quest(QuestTable.QuestData data, int maxProgress)
    {
        this.id = data.id;
        this.nids = data.nids;
        this.championId = data.champion;
        this.type = data.type;
        this.max = maxProgress;
        this.reward = Credit.Parse(data.reward);
        this.progress = new Updatable<int>(0);
        this.scriptId = "quest_" + id;
        tierLimit = data.tierLimit;
        conditionParamIds = new Dictionary<string, object>();
    }

    /// <summary>
    /// The type strings must be lowercase, because QuestTable lowercases every type when parsing; a
    /// type without a case here throws after the lookup succeeds.
    /// </summary>
    public static Quest Generate(string questId)
    {
        var data = QuestTable.GetQuestData(questId);

        switch (data.type)
        {
            case "scene":
                return new Quest_Scene(data);
            case "kill":
                return new Quest_Kill(data);
            case "tier clear":
                return new Quest_TierClear(data);
            case "champion":
                return new Quest_Champion(data);
            case "hit limit":
                return new Quest_HitLimit(data);
            case "time limit":
                return new Quest_TimeLimit(data);
            case "item":
                return new Quest_Item(data);
            case "last":
                return new Quest_Last(data);
            case "upgrade":
                return new Quest_Upgrade(data);
            case "clear":
                return new Quest_Clear(data);
        }

        throw new Exception("Can't Find " + data.type);
    }

    public ChampionCard GetChampion() => AdvStaticComponent<Player>.instance.GetChampion(championId);

    public string title => Translator.GetText($"quest_title_{id}");

    public string content => Translator.GetText($"quest_content_{id}");

    private string _condition => Translator.GetText($"quest_condition_{type}");

    /// <summary>
    /// Each placeholder "{name}" in the translated template is replaced by its parameter's
    /// translation, or by the raw value when no translation exists, wrapped by Fill("white"); e.g.
    /// param "count" with value 10 turns "{count}" into a white "10".
    /// </summary>
    public string condition
    {
        get
        {
            var result = _condition;

            foreach (var p in conditionParamIds.Keys)
            {
                string id = conditionParamIds[p].ToString();
                string text = Translator.HasId(id) ? Translator.GetText(id) : id;
                result = result.Replace($"{{{p}}}", text.Fill("white"));
            }

            return result;
        }
    }

    public void BugClear()
    {
    }

    public bool CanClear() => this.max <= this.progress;

    /// <summary>
    /// Does nothing unless progress has reached max, so the reward can't be paid early.
    /// </summary>
    public void Clear()
    {
        if (!CanClear())
            return;
        Clear_();
    }

    public event Action OnUpdateProgress;

    public event Action OnClear;

    /// <summary>
    /// Stores only id and progress; the max value and condition parameters come back from the table
    /// when the quest is generated again.
    /// </summary>
    public virtual JSONObject ToSaveData()
    {
        var json = new JSONObject();

        json["id"] = JSONObject.StringObject(this.id);
        json["progress"] = new JSONObject((int)this.progress);

        return json;
    }

    public virtual void FromSaveData(JSONObject json)
    {
        // The saved value is read as a long and cast to int; Initialize sets progress for the
        // loaded state.
        this.progress.Initialize((int)json["progress"].lng);
    }

    public string GetIdentifier() => throw new NotSupportedException();

    /// <summary>
    /// Dictionary.Add throws if the same placeholder name is registered twice.
    /// </summary>
    protected void AddConditionParam(string param, object id) => conditionParamIds.Add(param, id);

    /// <summary>
    /// Builds a checker from the current title, content and filled condition, keeps it in the
    /// checker field, and announces it through the static event so any listener can display it.
    /// </summary>
    protected QuestChecker StartQuestChecker(int current, int max)
    {
        checker = new QuestChecker(title, content, condition, current, max);
        OnStartQuestChecker?.Invoke(checker);
        return checker;
    }

    public static event Action<QuestChecker> OnStartQuestChecker;

    /// <summary>
    /// Progress stops rising once it equals max, and OnUpdateProgress fires only after an actual
    /// increment.
    /// </summary>
    protected void AddProgress()
    {
        if (progress.v == max)
            return;

        progress++;
        OnUpdateProgress?.Invoke();
    }

    /// <summary>
    /// OnClear is raised before the reward is paid, so listeners run even when the switch below
    /// throws for an unsupported credit type.
    /// </summary>
    protected virtual void Clear_()
    {
        OnClear?.Invoke();

        switch (reward.type)
        {
            case Credit.Type.Gem:
                AdvStaticComponent<Player>.instance.AcquireGem(reward);
                break;
            case Credit.Type.Gold:
                // Gold goes to this quest's champion card, while gems go to the player.
                AdvStaticComponent<Player>.instance.GetChampion(championId).AcquireGold(reward);
                break;
            default:
                throw new Exception(reward.type.ToString());
        }
    }
}
