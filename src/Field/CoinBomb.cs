/*
 * Scatters coin floating objects from a point, each tweened to a random offset within range.
 * Offsets whose straight path hits blocking ground are skipped, and the instance method picks the
 * coin count from the current stage tier.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Field
{
    public class CoinBomb : MonoBehaviour
    {
        /// <summary>
        /// Master and Challenger both give 500 coins; a tier missing here makes GeneratingCoin
        /// throw.
        /// </summary>
        [SerializeField] Dictionary<Tier, int> coinCount = new Dictionary<Tier, int>
        {
            {Tier.Bronze, 15},
            {Tier.Silver, 30},
            {Tier.Gold, 50},
            {Tier.Platinum, 150},
            {Tier.Diamond, 300},
            {Tier.Master, 500},
            {Tier.Challenger, 500}
        };

        public static void GenerateCoin(Vector3 position, int coinCount, float range = 5)
        {
            float speed = 0.5f;
            // Each blocked offset raises coinCount so another try is made; limit caps attempts at
            // three times the request plus one, so 15 coins allow 46 tries.
            int limit = coinCount * 3;
            for (int i = 0; i < coinCount; i++)
            {
                if (limit < 0)
                    break;
                limit--;
                var dst = position + new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0.5f);
                var ray = Physics2D.Linecast(position, dst, Layer.BlockingGround);

                if (ray)
                {
                    coinCount++;
                    continue;
                }

                AudioManager.PlaySound("coin2");
                var coin = FloatingObject.Generate(FloatingObject.Type.Coin);
                coin.transform.position = position;
                coin.transform.DOMove(dst, speed);
            }
        }

        public void GeneratingCoin(Vector3 position)
        {
            int coinCount = this.coinCount[StageManager.tier];
            GenerateCoin(position, coinCount);
        }
    }
}
