/*
 * Scene marker whose sprite is hidden at runtime. `Visit` takes a pooled monster named by the
 * first spawn entry and parents it at the marker's origin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class MonsterSpawner : MonoBehaviour
{
    static Transform baseHolder;

    [ReadOnly]
    Monster monster;

    [Serializable]
    class SpawnData
    {
        [ValueDropdown("monsterNameList")]
        public string monsterName;

        [Range(0f, 1f)]
        public float spawnRate;

        IEnumerable<string> monsterNameList => MonsterTable.GetEnemyIds();
    }

    [TableList]
    [SerializeField]
    List<SpawnData> spawnDatas;

    public string GetMonsterName()
    {
        // `SingleOrDefault` returns null for an empty list, giving a null name, and throws when
        // there is more than one entry.
        var spawnMonster = spawnDatas.SingleOrDefault();

        return spawnMonster?.monsterName;
    }

    void Awake()
    {
        var sr = GetComponent<SpriteRenderer>();

        if (sr != null)
        {
            sr.enabled = false;
        }
    }

    public void Visit()
    {
        // Only the first entry is used, and an empty list throws here.
        var monster = Monster.Generate(spawnDatas[0].monsterName);

        monster.transform.SetParent(transform);
        monster.transform.localPosition = Vector3.zero;
    }
}
