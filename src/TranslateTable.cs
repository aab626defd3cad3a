/*
 * Exposes the languages list stored on the singleton TranslateTable asset; GetIds returns the same
 * list as GetLanguages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TranslateTable : SingletonScriptableObject<TranslateTable>
{
    public static event System.Action OnUpdateTable;

    [SerializeField]
    private List<string> languages;

    public static List<string> GetLanguages()
    {
        return instance.languages;
    }

    public static IEnumerable<string> GetIds()
    {
        return instance.languages;
    }
}
