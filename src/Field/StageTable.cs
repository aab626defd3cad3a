/*
 * Per-tier stage configuration. TierStagePattern holds a tier's skin, boss and optional jungle
 * ids, length, middle cell group ids and music names. StageTable maps tiers to patterns and holds
 * the start, boss and jungle cell groups plus quest stage options. It loads middle cell groups and
 * quest stages by id from the loaded "field" asset bundle, under the asset name "Cell Group (id)".
 * NormalyTest checks that every configured id resolves, and InitializeMiddles replaces a tier's
 * middle ids at runtime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Sirenix.OdinInspector;


using static Extenion_Linq;

namespace Field
{
    public class TierStagePattern
    {
        const int LABEL_WIDTH = 80;

        [VerticalGroup("H/V")]
        [LabelWidth(LABEL_WIDTH)]
        public Skin skin;

        /// <summary>
        /// The dropdown lists the ids returned by the GetMonsterIds property, which is named here
        /// as a string.
        /// </summary>
        [ValueDropdown("GetMonsterIds")]
        [VerticalGroup("H/V")]
        [LabelWidth(LABEL_WIDTH)]
        public string bossId;

        [VerticalGroup("H/V")]
        [LabelWidth(LABEL_WIDTH)]
        public bool hasJungle;

        [ValueDropdown("GetMonsterIds")]
        [VerticalGroup("H/V")]
        [LabelWidth(LABEL_WIDTH)]
        [ShowIf("hasJungle", true)]
        public string jungleId;

        [VerticalGroup("H/V")]
        [LabelWidth(LABEL_WIDTH)]
        public int length;

        /// <summary>
        /// These ids name cell group assets loaded through GetTierStageCellGroup; NormalyTest
        /// reports any that fail to load.
        /// </summary>
        [HorizontalGroup("H", 250)]
        [LabelWidth(LABEL_WIDTH)]
        public string[] middleIds;

        [VerticalGroup("H/V")]
        [LabelWidth(LABEL_WIDTH)]
        public string bossBgm;

        [VerticalGroup("H/V")]
        [LabelWidth(LABEL_WIDTH)]
        public string jungleBgm;

        IEnumerable<string> GetMonsterIds
        {
            get
            {
                return MonsterTable.GetEnemyIds();
            }
        }

        /// <summary>
        /// Yields every enemy id from MonsterTable, then bossId, then jungleId only when hasJungle
        /// is true. For example, enemies a and b with boss c and no jungle give a, b, c. Duplicates
        /// are not removed.
        /// </summary>
        public IEnumerable<string> monsterIds
        {
            get
            {
                foreach (var id in MonsterTable.GetEnemyIds())
                {
                    yield return id;
                }

                yield return bossId;

                if (hasJungle)
                {
                    yield return jungleId;
                }
            }
        }
    }

    /// <summary>
    /// 스테이지 테이블 (수정이 용이하도록 만들어 보았습니다.)
    /// </summary>
    [System.Serializable]
    public class StageTable : SingletonScriptableObject<StageTable>
    {
        // 셀 그룹 로드 경로
        [SerializeField]
        private string cellGroupPath;

        [SerializeField]
        [DictionaryDrawerSettings(DisplayMode = DictionaryDisplayOptions.OneLine)]
        private Dictionary<Tier, TierStagePattern> tierStagePatterns;

        [SerializeField]
        private CellGroup startCellGroup;

        [SerializeField]
        private CellGroup_Boss bossCellGroup;

        [SerializeField]
        private CellGroup_Jungle jungleCellGroup;

        [SerializeField]
        private Dictionary<string, QuestStageOption> questStages;

        // 정규성 확인
        [Button]
        private void NormalyTest()
        {
            // Logs one error per middle id or quest stage id that fails to load as a cell group or
            // quest stage. The "field" bundle must already be loaded for this check to work.
            foreach (TierStagePattern pattern in tierStagePatterns.Values)
            {
                foreach (string id in pattern.middleIds)
                {
                    if (GetTierStageCellGroup(id) == null)
                    {
                        Debug.LogError("정규성을 만족하지 않음", id);
                    }
                }
            }

            foreach (var stage in questStages.Values)
            {
                if (GetQuestStage(stage.stageId) == null)
                {
                    Debug.LogError("정규성을 만족하지 않음", stage.stageId);
                }
            }
        }

        // 스테이지 시작
        public static CellGroup GetStartCellGroup()
        {
            return instance.startCellGroup;
        }

        // 스테이지 보스
        public static CellGroup_Boss GetBossCellGroup()
        {
            return instance.bossCellGroup;
        }

        // 정글
        public static CellGroup_Jungle GetJungleCellGroup()
        {
            return instance.jungleCellGroup;
        }

        // 필드
        public static CellGroup GetTierStageCellGroup(string id)
        {
            // For id "forest" the asset name is "Cell Group (forest)". The result is null when the
            // asset is missing or has no CellGroup component.
            string path = string.Format("Cell Group ({0})", id);
            GameObject go = BundleLoader.GetLoadedBundle("field").LoadAsset<GameObject>(path);
            return go != null ? go.GetComponent<CellGroup>() : null;
        }

        public static QuestStage GetQuestStage(string id)
        {
            // Quest stages share the bundle and naming scheme of cell groups; only the component
            // looked up differs.
            string path = string.Format("Cell Group ({0})", id);
            GameObject go = BundleLoader.GetLoadedBundle("field").LoadAsset<GameObject>(path);
            return go != null ? go.GetComponent<QuestStage>() : null;
        }

        // 티어 별 스테이지 구성 가져오기
        public static TierStagePattern GetTierStagePattern(Tier tier)
        {
            return instance.tierStagePatterns.Get(tier);
        }

        // 퀘스트 스테이지 정보 가져오기
        public static QuestStageOption GetQuestStageOption(string id)
        {
            return instance.questStages.Get(id);
        }

        public static void InitializeMiddles(Tier tier, string[] ids)
        {
            // The indexer throws KeyNotFoundException for a tier with no pattern. TierStagePattern
            // is a class, so the new array is seen by every later GetTierStagePattern caller.
            var pattern = instance.tierStagePatterns[tier];
            pattern.middleIds = ids;
            instance.tierStagePatterns[tier] = pattern;
        }
    }
}
