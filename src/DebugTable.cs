/*
 * Debug asset whose two inspector buttons fill a text field, one with the Korean translation file
 * read from streaming assets and one with the loaded player save data as text; it also exposes a
 * configured monster tier.
 */
using System.IO;
using UnityEngine;
using Sirenix.OdinInspector;

public class DebugTable : SingletonScriptableObject<DebugTable>
{
    [SerializeField]
    private string debugString;

    [SerializeField]
    private Tier monsterTier = Tier.Bronze;

    [Button]
    public static void GetTranslate()
    {
        string path = $"{Application.streamingAssetsPath}/Translate/Translate_Korean.txt";
        instance.debugString = File.ReadAllText(path);
    }

    [Button]
    public static void GetSaveData()
    {
        instance.debugString = FileManager.LoadPlayerData().ToString();
    }

    public static Tier GetMonsterTier()
    {
        return instance.monsterTier;
    }
}
