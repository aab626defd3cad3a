/*
 * Runs quest stages. StartQuestStage stores the quest id, reads its revive count and map skin from
 * StageTable, and loads the shared quest scene. When that scene's manager wakes, CreateStage
 * instantiates the stage prefab for the same id. The id is kept in a static so it survives the
 * scene load, and the start, clear and end hooks broadcast it to listeners.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using System;

namespace Field
{
    public class QuestStageManager : StageManager
    {
        public static event Action<string> OnStartQuestStage;
        public static event Action<string> OnEndQuestStage;
        public static event Action<string> OnClearQuestStage;

        [SerializeField] string debugStageId;

        /// <summary>
        /// Stays true until StartQuestStage runs, so a scene opened directly builds the stage named
        /// by the inspector's debugStageId.
        /// </summary>
        static bool useDebug = true;
        static string stageId;
        
        public static void StartQuestStage(string stageId, Stage.GenerateOption option)
        {
            useDebug = false;
            QuestStageManager.stageId = stageId;

            int resCount;

            var stageOption = StageTable.GetQuestStageOption(stageId);
            resCount = stageOption.resCount;
            var skin = StageTable.GetQuestStageOption(stageId).mapSkin;

            StartStage("Quest Stage", option, skin, resCount);
        }

        protected override Stage CreateStage()
        {
            if(useDebug)
            {
                stageId = debugStageId;
            }
            QuestStage questStage = StageTable.GetQuestStage(StageTable.GetQuestStageOption(stageId).stageId);
            return Instantiate(questStage);
        }

        public override void Retry()
        {
            // StartStage's isRetry defaults to false, so a retry rebuilds run-wide gold, gem and
            // revives for the same quest id and option.
            StartQuestStage(stageId, option);
        }

        protected override void InitOnce()
        {
            base.InitOnce();
            OnStartQuestStage?.Invoke(stageId);
        }

        protected override void Clear()
        {
            base.Clear();
            OnClearQuestStage?.Invoke(stageId);
        }

        protected override void _SaveResult()
        {
            base._SaveResult();
            OnEndQuestStage?.Invoke(stageId);
        }

        protected override int GetResGold()
        {
            // Quests hand Resurrection a gold figure of 0.
            return 0;
        }
    }
}
