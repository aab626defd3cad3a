/*
 * Singleton asset holding the list of mini game data. GetMiniGameData uses Single, so it throws
 * unless exactly one entry has the given id.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MiniGame
{
    public class MiniGameTable : SingletonScriptableObject<MiniGameTable>
    {
        [TableList]
        [SerializeField] private List<MiniGameData> datas;

        public static List<MiniGameData> GetDatas()
        {
            return instance.datas;
        }

        public static MiniGameData GetMiniGameData(string id)
        {
            return instance.datas.Single(d => d.id == id);
        }
    }
}
