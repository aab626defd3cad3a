/*
 * Counts a champion's revives in a stage up to a cap and performs revives paid by ad or by gold.
 * The gold cost comes from a callback each time it is read.
 */
using System;
using UnityEngine;

namespace Field {
    public class Resurrection {
        public int resCount { get; private set; }
        public readonly int maxResCount;
        private Func<int> resGoldGetter;
        private ChampionCard card;
        public int resGold => resGoldGetter();

        public bool canAdRes => AdManager.CanShow() && hasResCount;
        /// <summary>
        /// Stage gold and the champion card's gold together must cover the cost.
        /// </summary>
        public bool canGoldRes => resGold <= card.gold.value + (int) StageManager.gold && hasResCount;
        public bool hasResCount => resCount < maxResCount;

        public Resurrection(string championId, int maxResCount, Func<int> resGoldGetter) {
            card = Player.instance.GetChampion(championId);
            this.maxResCount = maxResCount;
            this.resGoldGetter = resGoldGetter;
        }

        public void GoldRes() {
            if(!canGoldRes) {
                Debug.LogError("골드로 부활할 수 없음");
                return;
            }

            // Stage gold is spent first and the card pays the rest, e.g. cost 300 with 120 stage
            // gold takes 120 from the stage and 180 from the card.
            int gold = Math.Min((int) StageManager.gold, resGold);
            int myGold = resGold - gold;
            StageManager.gold.Minus(gold);
            if(myGold != 0) card.SpendGold(myGold);
            Res();
        }

        public void AdRes() => AdManager.Show(Res);
        private void Res() {
            resCount++;
            StageManager.champion.Resurrection();
        }
    }
}
