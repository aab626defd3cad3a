using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Field
{
    public class QuestStage : Stage
    {
        [SerializeField] string stageId;

        public override void Initialize(GenerateOption option, Champion champion)
        {
            base.Initialize(option, champion);

            // Every CellGroup under the stage is initialized and shown once, after the base stage
            // setup has bound the champion and camera.
            foreach (var cellGroup in GetComponentsInChildren<CellGroup>())
            {
                cellGroup.Initialize();
                cellGroup.See();
            }
        }

        public void Retry()
        {
            StaticComponent<StageManager>.instance.Retry();
        }

        public void Exit()
        {
            StaticComponent<StageManager>.instance.Exit();
        }

        [Button]
        protected override void Clear()
        {
            base.Clear();

            StartCoroutine(Clearing());
        }

        /// <summary>
        /// After a clear, waits three seconds of scaled time before leaving for the store scene as
        /// the tier stage's exit does (the run's gold, gem and time reported), so a paused time
        /// scale delays the exit.
        /// </summary>
        IEnumerator Clearing()
        {
            yield return new WaitForSeconds(3f);
            Exit();
        }
    }
}
