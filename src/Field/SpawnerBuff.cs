/*
 * Scales the sight of each monster the attached Spawner emits by calling Buff_Sight with sightRate
 * as it spawns.
 */
using UnityEngine;

namespace Field
{
    [RequireComponent(typeof(Spawner))]
    public class SpawnerBuff : MonoBehaviour
    {
        [SerializeField]
        private float sightRate = 1;

        private void Awake()
        {
            var spawner = GetComponent<Spawner>();
            
            spawner.OnSpawnMonster += (m) =>
            {
                m.Buff_Sight(sightRate);
            };
        }
    }
}
