/*
 * Serves monster and boss data: cached id lists, the flash material, and prefabs loaded from two
 * Resources folders. UpdateIds, an inspector button, refreshes the cached ids by loading every
 * prefab in each folder, while GetMonsterPrefab and GetBossPrefab load a single prefab by a name
 * built from the id. The id getters read only the cache, so it has to be refreshed after prefabs
 * are added or removed.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonsterTable : SingletonScriptableObject<MonsterTable>
{
    [SerializeField]
    private List<string> monsterIds;

    [SerializeField]
    private List<string> bossIds;

    [FolderPath(ParentFolder = "Assets/Prefabs/Resources")]
    [SerializeField]
    private string monsterPath;


    [FolderPath(ParentFolder = "Assets/Prefabs/Resources")]
    [SerializeField]
    private string bossPath;

    [SerializeField]
    private Material flashMaterial;

    [Button]
    void UpdateIds()
    {
        monsterIds = GetMonsterPrefabs().Select(m => m.id).ToList();
        bossIds = GetBossPrefabs().Select(m => m.id).ToList();
    }

    public static Material GetFlashMaterial()
    {
        return instance.flashMaterial;
    }

    private static IEnumerable<Monster> GetMonsterPrefabs()
    {
        return Resources.LoadAll<Monster>(instance.monsterPath);
    }

    private static IEnumerable<JungleMonster> GetBossPrefabs()
    {
        return Resources.LoadAll<JungleMonster>(instance.bossPath);
    }

    private static IEnumerable<Character> GetEnemys()
    {
        return GetMonsterPrefabs().Concat(GetBossPrefabs().Cast<Character>());
    }

    public static IEnumerable<string> GetBossIds()
    {
        return instance.bossIds;
    }

    public static IEnumerable<string> GetMonsterIds()
    {
        return instance.monsterIds;
    }

    public static IEnumerable<string> GetEnemyIds()
    {
        // Bosses come first, then regular monsters.
        return GetBossIds().Concat(GetMonsterIds());
    }

    [Button]
    private void Test()
    {
        foreach(var item in GetEnemyIds())
        {
            Debug.Log(item);
        }
    }

    public static JungleMonster GetBossPrefab(string id)
    {
        // Prefab names follow a fixed pattern: with bossPath "Bosses" and id "wolf" the path is
        // "Bosses/prefab_jg_wolf". Resources.Load returns null when nothing matches, which becomes
        // the exception below.
        var path = string.Format("{0}/prefab_jg_{1}", instance.bossPath, id);
        var prefab = Resources.Load<JungleMonster>(path);
        if (prefab == null)
            throw new Exception("Don't Exist Jungle Monster Prefab : " + id);
        return prefab;
    }

    public static Monster GetMonsterPrefab(string id)
    {
        // Same scheme with the prefab_mt_ prefix under monsterPath.
        var path = string.Format("{0}/prefab_mt_{1}", instance.monsterPath, id);
        var prefab = Resources.Load<Monster>(path);
        if (prefab == null)
            throw new Exception("Don't Exist Monster Prefab : " + id);
        return prefab;
    }
}
