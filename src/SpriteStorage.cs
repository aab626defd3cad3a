/*
 * Turns ids into sprites by joining inspector-set folder paths with fixed name prefixes and
 * loading them through Resources. Single sprites and sprite sets are cached in static dictionaries
 * shared by every caller until ClearCachedSprites runs. A missing single sprite falls back to
 * defaultSprite with a warning, while a missing sprite set throws. Sub-sprites are found by name
 * inside a loaded set, so one sheet serves many icons. A few getters skip Resources and read
 * inspector-assigned dictionaries and arrays instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class SpriteStorage : SingletonScriptableObject<SpriteStorage>
{
    [SerializeField] private Sprite defaultSprite;
    /// <summary>
    /// FolderPath fields store paths relative to this Resources folder, which is the form
    /// Resources.Load expects.
    /// </summary>
    private const string parentFolder = "Assets/LoL Slug Sprites/Resources";

    [FolderPath(ParentFolder = parentFolder)] [SerializeField]
    private string mapObjectPath;

    [FolderPath(ParentFolder = parentFolder)] [SerializeField]
    private string character;

    [FolderPath(ParentFolder = parentFolder)] [SerializeField]
    private string effectPath;

    [FolderPath(ParentFolder = parentFolder)] [SerializeField]
    private string uiPath;

    [FolderPath(ParentFolder = parentFolder)] [SerializeField]
    private string questItemPath;

    [FolderPath(ParentFolder = parentFolder)] [SerializeField]
    private string speechPath;

    [SerializeField] private Dictionary<string, Sprite> floatingObjects;

    [SerializeField] private Dictionary<Credit.Type, Sprite> creditSprites;
    [SerializeField] private Sprite beacon;
    [SerializeField] private Sprite[] walls;

    /// <summary>
    /// Maps a large monster id to the id whose sprite it borrows, and to a size factor.
    /// </summary>
    [SerializeField] private Dictionary<string, Tuple<string, float>> largeMonsters;

    /// <summary>
    /// 캐싱된 스프라이트들.
    /// </summary>
    static Dictionary<string, Sprite> cachedSprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// 캐싱된 스프라이트 셋들.
    /// </summary>
    static Dictionary<string, Sprite[]> cachedSpriteSets = new Dictionary<string, Sprite[]>();

    public static Sprite GetDefaultSprite()
    {
        return instance.defaultSprite;
    }

    public static Sprite LoadSprite(string path)
    {
        // A failed load is not cached, so each later call for that path tries again and warns
        // again.
        if (!cachedSprites.ContainsKey(path))
        {
            var sprite = Resources.Load<Sprite>(path);

            if (sprite == null)
            {
                Debug.LogWarning("Can't Load " + path);
                return instance.defaultSprite;
            }

            cachedSprites.Add(path, sprite);
        }

        var s = cachedSprites[path];
        // A cached sprite that Unity has since destroyed compares equal to null, so this throws
        // instead of returning it.
        if (s == null)
        {
            throw new Exception(path.Fill("Red") + " is invalid Path");
        }

        return cachedSprites[path];
    }

    public static Sprite LoadSubSprite(string path, string parentName, string childName)
    {
        // The sheet path is folder/parent, so uiPath with ui_icon_tier gives uiPath/ui_icon_tier.
        var sprites = LoadSprites(path + "/" + parentName);

        // SingleOrDefault throws if two sprites in the set share childName; finding none yields
        // null and returns the default sprite.
        var sprite = sprites.Where(s => s.name == childName).SingleOrDefault();

        if (sprite == null)
        {
            Debug.LogError(path, parentName,
                childName.Fill("Red") + " is invalid Path");
            return instance.defaultSprite;
        }

        return sprite;
    }

    private static Sprite[] LoadSprites(string path)
    {
        if (!cachedSpriteSets.ContainsKey(path))
        {
            var sprites = Resources.LoadAll<Sprite>(path);

            // Unlike LoadSprite there is no fallback here: an empty result throws and is not
            // cached.
            if (sprites == null || sprites.Length == 0)
            {
                throw new Exception("Can't Load " + path);
            }

            cachedSpriteSets.Add(path, sprites);
        }

        var s = cachedSpriteSets[path];

        if (s == null || s.Length == 0)
        {
            throw new Exception(path.Fill("Red") + " is invalid Path");
        }

        return cachedSpriteSets[path];
    }

    /// <summary>
    /// 캐싱된 스프라이트 정보를 초기화합니다.
    /// </summary>
    public static void ClearCachedSprites()
    {
        // Clearing both caches makes the next request for each path load from Resources again.
        cachedSprites.Clear();
        cachedSpriteSets.Clear();
    }

    //-----------------------------------ForEffect----------------------------------------
    public static Sprite[] LoadEffectSprites(string effectName)
    {
        // Effect name X resolves to the sprite set at effectPath/ef_X.
        var path = instance.effectPath + "/ef_" + effectName;

        return LoadSprites(path);
    }
    //--------------------------------ForCharacter-----------------------------------

    public static Sprite GetChampionThumbNail(string championName)
    {
        // The locked variant below differs only by using the _off suffix instead of _on.
        return LoadSprite($"{instance.character}/ui_face_{championName}_on");
    }

    public static Sprite GetLockedChampionThumbNail(string championName)
    {
        return LoadSprite($"{instance.character}/ui_face_{championName}_off");
    }

    public static Sprite GetTierIcon(Tier tier)
    {
        var parentName = "ui_icon_tier";
        // The child name uses the tier's integer value, so a tier with value 3 selects
        // ui_icon_tier_3.
        return LoadSubSprite(instance.uiPath, parentName, $"{parentName}_{(int) tier}");
    }

    public static Sprite GetTierBorder(Tier tier)
    {
        var parentName = "ui_border_tier";
        return LoadSubSprite(instance.uiPath, parentName, parentName + "_" + (int) tier);
    }

    //----------------------------------UI------------------------------------
    public static Sprite GetUpgradeIcon(string upgradeName)
    {
        var parentName = "ui_icon_up";
        return LoadSubSprite(instance.uiPath, parentName, parentName + "_" + upgradeName);
    }

    //---------------------------------MapObject------------------------------------
    public static Sprite GetRandomBush()
    {
        var path = instance.mapObjectPath + "/oj_sr_bush";

        var sprites = LoadSprites(path);

        return sprites.Random();
    }

    //--------------------------------Character------------------------------------
    public static Sprite GetChampionFullSprite(string championId, string skinName = "normal")
    {
        var parentName = "ch_full_" + championId;
        // With the default skin, id X resolves to child ch_full_X_normal in sheet ch_full_X.
        return LoadSubSprite(instance.character, parentName, parentName + "_" + skinName);
    }

    /// <summary>
    /// Thumbnail sprite of monster
    /// </summary>
    /// <param name="monsterId">몬스터 ID</param>
    public static Sprite GetMonsterThumbNail(string monsterId)
    {
        var path = instance.character + "/ui_face_" + monsterId;
        return LoadSprite(path);
    }

    public static Sprite GetStoreItem(string itemId)
    {
        var pathPrefix = instance.uiPath + "/oj_";

        var path = pathPrefix + itemId;

        return LoadSprite(path);
    }

    //-----------------------------------Credit---------------------------------

    public static Sprite GetCredit(Credit.Type type)
    {
        return instance.creditSprites.Get(type);
    }

    //-------------------------------------------Tutorial-----------------------------------

    public static Sprite GetSpeechSprite(string name)
    {
        var pathPrefix = instance.speechPath + "/il_";
        var path = pathPrefix + name;
        return LoadSprite(path);
    }


    //-------------------------------------------FloatingObject-----------------------------------
    public static Sprite GetFloatingObject(string id)
    {
        // A null lookup for the id falls back to the default sprite.
        return instance.floatingObjects.Get(id) ?? GetDefaultSprite();
    }

    public static Sprite GetBeacon()
    {
        return instance.beacon;
    }

    public static Sprite GetWall()
    {
        return instance.walls.Random();
    }

    public static Sprite GetMonster(string id)
    {
        // A large monster resolves through its mapped id, which is looked up again the same way.
        if (instance.largeMonsters.ContainsKey(id)) //큰 몬스터
        {
            return GetMonster(instance.largeMonsters[id].Item1);
        }

        // Other monsters come from the ui_monsterThumbnail sheet in the character folder, from the
        // child named by the id itself.
        var path = string.Format("{0}", instance.character);

        return LoadSubSprite(path, "ui_monsterThumbnail", string.Format("{0}", id));
    }

    public static float GetLargeMonsterSize(string id)
    {
        // Monsters not listed as large use size 1.
        return instance.largeMonsters.ContainsKey(id) ? instance.largeMonsters[id].Item2 : 1;
    }

    public static Sprite GetQuestItem(string id)
    {
        // Quest items load as questItemPath/oj_item_ plus the id, without a sheet.
        return LoadSprite(string.Format("{0}/oj_item_{1}", instance.questItemPath, id));
    }
}
