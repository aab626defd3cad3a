/*
 * Holds a singleton table of fonts keyed by string id. The id list and single-font lookups both
 * read the one shared instance's dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class FontTable : SingletonScriptableObject<FontTable>
{
    [SerializeField]
    private Dictionary<string, Font> fonts;

    public static IEnumerable<string> GetIds()
    {
        return instance.fonts.Keys;
    }

    public static Font GetFont(string id)
    {
        return instance.fonts.Get(id);
    }
}
