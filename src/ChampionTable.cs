/*
 * Keeps the champion id list and shared prefabs for the magnet, combo and charge animator. Ids are
 * cached in the asset by the InitIds inspector button, which loads every Champion prefab under
 * championPath through Resources; GetPrefab repeats that load on each call and scans for the id.
 * Each Get…Instance method clones its prefab with Instantiate, so every call yields a new object.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChampionTable : SingletonScriptableObject<ChampionTable>
{
    #region Inspector
    [SerializeField]
    private List<string> championIds;

    [InlineEditor(InlineEditorModes.FullEditor, InlineEditorObjectFieldModes.Boxed)]
    [SerializeField]
    private Magnet magnet;
    [InlineEditor(InlineEditorModes.FullEditor, InlineEditorObjectFieldModes.Boxed)]
    [SerializeField]
    private Combo combo;
    [InlineEditor(InlineEditorModes.FullEditor, InlineEditorObjectFieldModes.Boxed)]
    [SerializeField]
    private Animator chargeAnimator;

    /// <summary>
    /// Stored relative to the Resources folder, as Resources.LoadAll expects.
    /// </summary>
    [FolderPath(ParentFolder = "Assets/Prefabs/Resources")]
    [SerializeField]
    private string championPath;
    #endregion
    [Button]
    void InitIds()
    {
        // Rerun after adding or removing champion prefabs; GetIds returns this cached list, not
        // the folder contents.
        championIds = GetChampionPrefabs().Select(champion => champion.id).ToList();
    }

    private static IEnumerable<Champion> GetChampionPrefabs()
    {
        return Resources.LoadAll<Champion>(instance.championPath);
    }

    public static IEnumerable<string> GetIds()
    {
        return instance.championIds;
    }

    public static Champion GetPrefab(string championId)
    {
        // The first prefab whose id matches is returned; a missing id throws.
        foreach (var champion in GetChampionPrefabs())
        {
            if (champion.id == championId)
            {
                return champion;
            }
        }
        throw new Exception("Can't Find " + championId);
    }

    public static Magnet GetMagnetInstance()
    {
        return Instantiate(instance.magnet);
    }

    public static Combo GetComboInstance()
    {
        return Instantiate(instance.combo);
    }

    public static Animator GetChargeAnimatorInstance()
    {
        return Instantiate(instance.chargeAnimator);
    }
}
