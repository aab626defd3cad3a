/*
 * Sets the sibling Text's font from FontTable using a string id picked from a dropdown. Because
 * the component also runs in edit mode, Start applies the font in the editor as well as at play
 * time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;

[ExecuteInEditMode]
[RequireComponent(typeof(Text))]
public class FontUpdater : MonoBehaviour
{
    [SerializeField, HideInInspector]
    private Text _text;
    [ValueDropdown("GetIds")]
    [SerializeField]
    private string id = "default";

    public Text text
    {
        get
        {
            if (_text == null)
            {
                _text = GetComponent<Text>();
            }
            return _text;
        }
    }

    private IEnumerable<string> GetIds()
    {
        return FontTable.GetIds();
    }

    void Start()
    {
        UpdateFont();
    }

    void UpdateFont()
    {
        // An empty id leaves the current font untouched.
        if (string.IsNullOrEmpty(id))
            return;

        text.font = FontTable.GetFont(id);
    }
}
