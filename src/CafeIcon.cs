/*
 * Shows the icon keyed by the current Translator.language and hides the rest, opening the tutorial
 * panel the first time as tracked by the CAFE_ICON pref.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class CafeIcon : SerializedMonoBehaviour
{
    [SerializeField] private Dictionary<string, GameObject> icons;
    [SerializeField] private GameObject tutorialPanel;

    private void Awake()
    {
        icons.Values.ForEach(icon => icon.gameObject.SetActive(false));

        // Without an entry for the language, every icon stays hidden and the pref stays unset.
        if (!icons.ContainsKey(Translator.language)) return;

        var exist = PlayerPrefs.GetInt("CAFE_ICON", 0) == 1;

        if (!exist)
        {
            PlayerPrefs.SetInt("CAFE_ICON", 1);
            tutorialPanel.gameObject.SetActive(true);
        }

        icons[Translator.language].SetActive(true);
    }

    public void Link(string cafeAddress)
    {
        Application.OpenURL(cafeAddress);
    }
}
