/*
 * Runs the world map panel, where the player picks a tier stage or a quest stage for a champion
 * and starts it. Initialize builds a StageCondition for each tier stage and quest stage row, keyed
 * by the stage's UIElements; each condition bundles closures that report the stage's state, find
 * its main quest and start it. The FloatTierStage and FloatQuestStage entry points go through
 * FloatStage, which sets the champion and skin, refreshes visibility and lock overlays, and opens
 * the panel. Pointer presses call SelectStage: the first press selects and centres a stage, and a
 * second press on the same Playable stage starts it.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using static WorldMapTable;
using static Field.Stage;
using static Field.TierStageManager;

public class WorldMap : StaticComponent<WorldMap> {
  [SerializeField]
  Tier miniGameTierLimit;
  [SerializeField]
  Button miniGameButton;

  [Header("UI")]
  [SerializeField]
  Image championImage;
  [SerializeField]
  FloatingUI panel;
  [SerializeField]
  Transform content;
  [Header("Select")]
  [SerializeField]
  float selectScale = 1.1f;
  [SerializeField]
  float scalingTime = 0.5f;

  [TabGroup("TierStage")]
  [SerializeField]
  Dictionary<Tier, UIElements> tierStages;
  [TabGroup("QuestStage")]
  [SerializeField]
  Dictionary<string, UIElements> questStages;
  [TabGroup("Sprites")]
  [SerializeField]
  Dictionary<string, Sprite> mapSprites;

  [Header("Sounds")]
  [SerializeField]
  AudioClip bgm;
  [SerializeField]
  AudioClip selectSound;
  [SerializeField]
  AudioClip enterSound;

  [SerializeField]
  UI_QuestList questPanel;

  /// <summary>
  /// Read by the tier closures when they run, so FloatStage changing it changes every tier stage's
  /// state, quest and start.
  /// </summary>
  ChampionCard champion;
  string skinId;

  AudioClip originBgm;
  /// <summary>
  /// Null when nothing is selected, which makes the next press select a stage rather than start it.
  /// </summary>
  UIElements selected;

  /// <summary>
  /// Filled by InitializeStage with one entry per tier stage and per quest stage row; SelectStage,
  /// UpdateUI and FloatTierStage look stages up here.
  /// </summary>
  Dictionary<UIElements, StageCondition> stages;
  struct StageCondition {
    public enum Stage {
      Playable, Locked, Hide
    }
    public System.Func<bool> HasQuest;
    public System.Func<Stage> GetState;
    public System.Func<Quest> GetQuest;
    public System.Action Start;
  }

  string selectedChampion;

  Tween focusing;

  /// <summary>
  /// Time.time of the last selection; SelectStage ignores presses made within 0.2 s of it.
  /// </summary>
  float selectedTime;



  protected override void Initialize() {
    base.Initialize();
    // InitializeStage must run before UpdateUI, because it creates the stages map and sets the
    // champion that GetState reads.
    InitializeStage();
    UpdateUI();
    // Remembers the music that was playing when the panel opens, so closing the panel can restore
    // that track.
    panel.OnFloat += () => {
      originBgm = AudioManager.bgm;
      AudioManager.PlayMusic(bgm, 1.5f);
    };
    panel.OnClose += () => {
      AudioManager.PlayMusic(originBgm, 1.5f);
    };
    // The minigame button is shown only once the player's highest tier has reached
    // miniGameTierLimit.
    miniGameButton.gameObject.SetActive(miniGameTierLimit <= AdvStaticComponent<Player>.instance.GetMaxTier());
    miniGameButton.onClick.AddListener(() => {
      MiniGame.LobbyMiniGamePanel.Float();
    });
  }
  #region Initializing
  void InitializeStage() {
    stages = new Dictionary<UIElements, StageCondition>();

    // Default champion until FloatStage picks one; the tier closures dereference champion, so it
    // must be set before any state is read.
    champion = AdvStaticComponent<Player>.instance.GetChampion("jx");
    foreach (var tier in tierStages.Keys) {
      StageCondition condition = new StageCondition();
      condition.Start = () => {
        StartTierStage(new GenerateOption {
          championId = champion.id,
          championSkin = skinId,
          tier = tier
        });
      };
      // Tiers above the player's highest tier are Locked if they are exactly one higher, and Hide
      // otherwise. For example, with a highest tier value of 3, tier 4 is Locked and tier 5 is
      // hidden. Tiers already reached are Locked when the champion can't start them, or while a
      // main quest with id "102" exists.
      condition.GetState = () => {
        if (AdvStaticComponent<Player>.instance.GetMaxTier() < tier) {
          if (AdvStaticComponent<Player>.instance.GetMaxTier() + 1 == tier) {
            return StageCondition.Stage.Locked;
          }
          return StageCondition.Stage.Hide;
        }
        if (!champion.CanStart(tier)) return StageCondition.Stage.Locked;
        else if (AdvStaticComponent<Player>.instance.quest.mainQuests.Any(q => q.id == "102")) return StageCondition.Stage.Locked;

        return StageCondition.Stage.Playable;
      };
      // Returns the first main quest for this champion with tierLimit at or below this tier that
      // is a tier-clear, time-limit or hit-limit quest, or an item or kill quest whose monster
      // appears in this tier's stage pattern; returns null if there is none.
      condition.GetQuest = () => {
        var quests = AdvStaticComponent<Player>.instance.quest.mainQuests;
        return quests
          .Where(quest => quest.championId == champion.id && quest.tierLimit <= tier)
          .Where(quest => quest is Quest_TierClear
          || quest is Quest_TimeLimit
          || quest is Quest_HitLimit
          || (quest is Quest_Item && Field.StageTable.GetTierStagePattern(tier).monsterIds.Contains((quest as Quest_Item).monsterId))
          || (quest is Quest_Kill && Field.StageTable.GetTierStagePattern(tier).monsterIds.Contains((quest as Quest_Kill).monsterId)))
          .FirstOrDefault();
      };
      // The lambda captures the local condition variable itself, so it sees the GetQuest assigned
      // above, even though the struct is copied into stages afterwards.
      condition.HasQuest = () => {
        return condition.GetQuest() != null;
      };
      // Dictionary.Add throws if two tiers map to the same UIElements.
      stages.Add(tierStages[tier], condition);
    }
    foreach (var data in GetQuestStageDatas()) {
      StageCondition condition = new StageCondition();
      condition.Start = () => {
        Field.QuestStageManager.StartQuestStage(data.stageId, new GenerateOption {
          championId = data.championId,
          championSkin = "normal",
          tier = data.tier
        });
      };
      condition.GetQuest = () => {
        Player_Quest questProgress = AdvStaticComponent<Player>.instance.quest;
        var quests = questProgress.mainQuests;
        // SingleOrDefault throws if more than one main quest has this id.
        return quests.Where(quest => quest.id == data.questId).SingleOrDefault();
      };
      condition.HasQuest = () => {
        return condition.GetQuest() != null;
      };
      // Quest stages are never Locked: they are visible and playable exactly while their quest is
      // in mainQuests.
      condition.GetState = () => {
        if (condition.HasQuest()) return StageCondition.Stage.Playable;
        return StageCondition.Stage.Hide;
      };

      stages.Add(questStages.Get(data.stageId), condition);
    }
    foreach (var stage in stages.Keys) {
      StageCondition stageCondition = stages[stage];
      // Opens the quest panel on the stage's current quest, and does nothing when the stage has
      // none.
      stage.Get<Button>("btn_quest").onClick.AddListener(() => {
        if (stageCondition.HasQuest()) {
          questPanel.Float();
          Debug.Log(stageCondition.HasQuest());
          questPanel.Select(stageCondition.GetQuest());
        }
      });
    }
    // TierStage 처리
    foreach (var tier in tierStages.Keys) {
      // Single inside GetTierStageData throws unless the table holds exactly one row for this
      // tier, and mapSprites must contain that row's mapId.
      TierStageData data = GetTierStageData(tier);
      var stage = tierStages[tier];
      stage.Get<Text>("txt_tier").text = tier.ToString().ToUpper();
      stage.Get<Text>("txt_map").GetComponent<TransText>().SetId(data.mapId);
      stage.Get<Image>("img_tier").sprite = SpriteStorage.GetTierIcon(tier);
      stage.Get<Image>("img_map").sprite = mapSprites[data.mapId];
      stage.Get<Image>("img_boss").sprite = SpriteStorage.GetMonster(data.bossId);

      // The start hint stays hidden until SelectStage shows it on the selected stage.
      stage.Get<Text>("txt_start").gameObject.SetActive(false);

      stage.eventTrigger.AddListener(EventTriggerType.PointerDown, _ => {
        // Saves the pressed tier per champion, so FloatTierStage called without a tier reopens it.
        PlayerPrefs.SetInt(string.Format("WORLD_TIER_{0}", champion.id), (int)tier);
        SelectStage(stage);
      });
    }

    foreach (var questId in questStages.Keys) {
      UIElements stage = questStages[questId];

      stage.eventTrigger.AddListener(EventTriggerType.PointerDown, _ => {
        SelectStage(stage);
      });
    }
  }
  #endregion

  public void FloatTierStage(string championId) {
    // The skin comes from the per-champion PlayerPrefs key and defaults to "normal".
    string skinId = PlayerPrefs.GetString(string.Format("stage_skin_{0}", championId), "normal");

    FloatTierStage(championId, skinId);
  }

  public void FloatTierStage(string championId, Tier tier) {
    string skinId = PlayerPrefs.GetString(string.Format("stage_skin_{0}", championId), "normal");

    FloatTierStage(championId, skinId, tier);
  }

  public void FloatTierStage(string championId, string skinId) {
    // Falls back to tier value 1 when the champion has no saved tier.
    Tier tier = (Tier)PlayerPrefs.GetInt(string.Format("WORLD_TIER_{0}", championId), 1);

    FloatTierStage(championId, skinId, tier);
  }

  public void FloatTierStage(string championId, string skinId, Tier tier) {
    FloatStage(championId, skinId);

    // tier must be a key of tierStages. The stage is preselected only when it is Playable, so the
    // panel can open with nothing selected.
    if (stages[tierStages[tier]].GetState() == StageCondition.Stage.Playable)
      SelectStage(tierStages[tier]);
  }

  public void FloatQuestStage(string questId) {
    QuestStageData questData = WorldMapTable.GetQuestStageData(questId);
    string championId = questData.championId;

    FloatStage(championId, PlayerPrefs.GetString(string.Format("stage_skin_{0}", championId), "normal"));

    // Selected without a state check; FloatStage has just cleared the selection, so this call only
    // selects the stage.
    SelectStage(questStages[questData.stageId]);
  }


  void SetChampionImage(string championId) {
    championImage.sprite = SpriteStorage.GetSpeechSprite(championId);
  }

  public void FloatStage(string championId, string skinId) {
    this.selectedChampion = championId;
    SetChampionImage(championId);
    // The champion is set before UpdateUI because GetState calls champion.CanStart on it.
    this.champion = AdvStaticComponent<Player>.instance.GetChampion(championId);

    // Clearing the old selection means that a press on the same stage after reopening selects it
    // again instead of starting it.
    DeselectStage();
    this.skinId = skinId;
    UpdateUI();
    panel.Float();
  }

  void Focus(UIElements stage) {
    // Computes how far content must shift so the stage lands at half this panel's width minus half
    // the stage's width. For example, a panel 1920 wide and a stage 200 wide give endX 860; with
    // the stage at x 1200, content moves 340 to the left.
    float screenCenter = GetComponent<RectTransform>().rect.width/2;
    float width = stage.GetComponent<RectTransform>().rect.width;
    float endX = screenCenter - width * 0.5f;
    float currentX = stage.transform.position.x;

    float diffToCenter = endX - currentX;

    float duration = 0.3f;
    Vector3 originPos = content.transform.position;
    Vector3 endPos = originPos + Vector3.right * diffToCenter;
    // 끝부분 처리
    if (originPos.x < 0 && 0 < endPos.x) {
      // When the move crosses x = 0 from the left, the duration is stretched by 1 / the fraction of the
      // path that lies before 0. Origin -100 and end 100 give fraction 0.5, so the duration
      // becomes 0.6 s.
      float lerp = Mathf.InverseLerp(originPos.x, endPos.x, 0);
      duration *= (1 / lerp);
    }

    // Kills any running focus tween, so consecutive selections don't pull content in two
    // directions.
    if (focusing != null) focusing.Kill();
    focusing = content.transform.DOMove(endPos, duration);
  }

  void SelectStage(UIElements stage) {
    // Presses within 0.2 s of the last selection are ignored, so a single press can't both select
    // and start a stage.
    if (Time.time - selectedTime < 0.2f)
      return;
    // 이미 선택된 Stage에 대해서는 클릭의미 시작하기.
    // 아닌 경우는 선택
    StageCondition condition = stages[stage];
    // A second press on the selected stage starts it if it is Playable; otherwise it only logs and
    // the stage stays selected.
    if (selected == stage && condition.GetState() == StageCondition.Stage.Playable) {
      // 시작
      AudioManager.PlaySound(enterSound);
      condition.Start();
      return;
    } else if (selected == stage && condition.GetState() != StageCondition.Stage.Playable) {
      Debug.Log("시작할 수 없음".Fill("White"));
      return;
    }
    AudioManager.PlaySound(selectSound);

    selectedTime = Time.time;
    // 선택
    if (selected != null) DeselectStage();

    // The previous stage has just shrunk back and hidden its hint; this one grows to selectScale
    // over scalingTime and becomes the stage that a second press starts.
    this.selected = stage;
    this.selected.transform.DOScale(selectScale, scalingTime);

    selected.Get<Text>("txt_start").gameObject.SetActive(true);
    Focus(stage);
  }

  public void DeselectStage() {
    if (selected == null) return;
    selected.Get<Text>("txt_start").gameObject.SetActive(false);
    this.selected.transform.DOScale(1, scalingTime);
    selected = null;
  }
  /// <summary>
  /// Applies each stage's current state: Hide deactivates the stage, Locked shows the lock overlay,
  /// and the quest button appears only when a quest exists. This runs only at initialization and in
  /// FloatStage, so state changes appear the next time the panel is floated.
  /// </summary>
  void UpdateUI() {
    foreach (var stage in stages.Keys) {
      StageCondition condition = stages[stage];
      StageCondition.Stage state = condition.GetState();
      stage.gameObject.SetActive(state != StageCondition.Stage.Hide);
      stage.Get<Image>("pn_lock").gameObject.SetActive(state == StageCondition.Stage.Locked);
      stage.Get<Button>("btn_quest").gameObject.SetActive(condition.HasQuest());
    }
  }
}
