/*
 * ScriptableObject table of tier stage rows, quest stage rows and map skins, exposed through
 * static accessors on the singleton instance. WorldMap reads a tier row to fill that stage's texts
 * and sprites, and reads the quest rows to build quest stages, whose stage id, tier and champion
 * are derived from QuestTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;
using Field;
using static Field.Stage;
using static Field.TierStageManager;

public class WorldMapTable : SingletonScriptableObject<WorldMapTable> {

  [SerializeField]
  Dictionary<string, Skin> mapSkins;

  [TableList]
  [SerializeField]
  List<TierStageData> tierStageDatas;
  [TableList]
  [SerializeField]
  List<QuestStageData> questStageDatas;

  public static Skin GetMapSkin(string id) {
    return instance.mapSkins.Get(id);
  }
  public static IEnumerable<string> GetMapIds() {
    return instance.mapSkins.Keys;
  }

  public static TierStageData GetTierStageData(Tier tier) {
    // Single throws when no row, or more than one row, has this tier; GetQuestStageData below does
    // the same for each quest id.
    return instance.tierStageDatas.Single(d => d.tier == tier);
  }

  public static IEnumerable<string> GetQuestStageIds() {
    return instance.questStageDatas.Select(s => s.questId);
  }

  public static QuestStageData GetQuestStageData(string questId) {
    return instance.questStageDatas.Single(d => d.questId == questId);
  }
  /// <summary>
  /// Returns the table's own list, so a caller that modifies it changes the asset's data.
  /// </summary>
  public static List<QuestStageData> GetQuestStageDatas() {
    return instance.questStageDatas;
  }

  [Serializable]
  public struct TierStageData {
    public Tier tier;
    /// <summary>
    /// ValueDropdown names its source method by string, so renaming GetMonsterIds breaks the
    /// dropdown.
    /// </summary>
    [ValueDropdown("GetMonsterIds")]
    public string jungleId;
    [ValueDropdown("GetMonsterIds")]
    public string bossId;
    /// <summary>
    /// Lower-cased name of the tier's stage pattern skin; WorldMap uses it as the key into its map
    /// sprites and as the map's text id.
    /// </summary>
    public string mapId => mapSkin.name.ToLower();
    public Skin mapSkin => Field.StageTable.GetTierStagePattern(tier).skin;
    IEnumerable<string> GetMapIds() {
      return WorldMapTable.GetMapIds();
    }
    IEnumerable<string> GetMonsterIds() {
      return MonsterTable.GetEnemyIds();
    }
  }
  [Serializable]
  public struct QuestStageData {
    [ValueDropdown("GetQuestIds")]
    public string questId;
    [ShowInInspector]
    [ShowIf("isValueQuestId")]
    public string stageId => questData.value;
    [ShowInInspector]
    [ShowIf("isValueQuestId")]
    public Tier tier => questData.tierLimit;
    [ShowInInspector]
    [ShowIf("isValueQuestId")]
    public string championId => questData.champion;
    public Skin skin;

    bool isValueQuestId {
      get {
        // Copied to a local because a lambda inside a struct member cannot capture this.
        string id = questId;
        return QuestTable.GetQuestDatas().Any(d => d.id == id);
      }
    }

    IEnumerable<string> GetQuestIds() {
      return QuestTable.GetQuestIds();
    }

    /// <summary>
    /// An unknown questId yields a default QuestData, so the derived properties return its default
    /// values instead of failing.
    /// </summary>
    QuestTable.QuestData questData => isValueQuestId ? QuestTable.GetQuestData(questId) : new QuestTable.QuestData { };
  }
}
