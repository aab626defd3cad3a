/*
 * Gives code typed access to a UI widget's common child components, and to extra named children
 * kept in a string-keyed dictionary that SerializedMonoBehaviour lets the inspector save. Reset
 * fills the standard fields with the first matching component. AutoFindElements fills the rest and
 * also resolves dictionary entries from their keys.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;

public class UIElements : SerializedMonoBehaviour
{
    [SerializeField]
    private Text m_text;
    [SerializeField]
    private Image m_image;
    [SerializeField]
    private Button m_button;
    [SerializeField]
    private Selectable m_selectable;
    [SerializeField]
    private EventTrigger m_eventTrigger;
    [SerializeField]
    private Dictionary<string, UIBehaviour> elements;

    public Text text { get { return m_text; } }
    public Image image { get { return m_image; } }
    public Button button { get { return m_button; } }
    public Selectable selectable { get { return m_selectable; } }
    public EventTrigger eventTrigger { get { return m_eventTrigger; } }
    public Component this[string id] { get { return elements.Get(id); } }

    private void Reset()
    {
        m_button = GetComponentInChildren<Button>();
        m_image = GetComponentInChildren<Image>();
        m_text = GetComponentInChildren<Text>();
        m_eventTrigger = GetComponentInChildren<EventTrigger>();
    }

    /// <summary>
    /// Casts the stored element to T, so asking for the wrong type throws InvalidCastException.
    /// </summary>
    public T Get<T>(string id) where T : UIBehaviour
    {
        return (T)elements.Get(id);
    }

    [Button]
    void AutoFindElements()
    {
        // Fields already set are kept; otherwise the last matching component in the hierarchy is
        // taken.
        m_text = m_text ?? GetComponentsInChildren<Text>().LastOrDefault();
        m_image = m_image ?? GetComponentsInChildren<Image>().LastOrDefault();
        m_button = m_button ?? GetComponentsInChildren<Button>().LastOrDefault();
        m_selectable = m_selectable ?? GetComponentsInChildren<Selectable>().LastOrDefault();
        m_eventTrigger = m_eventTrigger ?? GetComponentsInChildren<EventTrigger>().LastOrDefault();

        // Keys name their element as prefix_name, so "btn_close" is filled with the last child
        // Button whose object name contains "close", ignoring case. Entries already set, keys
        // without an underscore and unknown prefixes are skipped.
        foreach (var key in elements.Keys.ToList())
        {
            if (elements[key] != null)
                continue;

            if (!key.Contains("_"))
                continue;
            var arr = key.SplitTrim("_");
            var type = arr[0];
            var name = key.Substring(key.IndexOf("_") + 1).FirstCharToUpper();
            switch (type)
            {
                case "txt":
                    elements[key] = FindObjectAsName<Text>(name);
                    break;
                case "img":
                case "icon":
                    elements[key] = FindObjectAsName<Image>(name);
                    break;
                case "btn":
                    elements[key] = FindObjectAsName<Button>(name);
                    break;
                case "sl":
                    elements[key] = FindObjectAsName<Slider>(name);
                    break;
            }
        }
    }

    private T FindObjectAsName<T>(string name) where T : Component
    {
        // Matching is a case-insensitive substring test, and among several matches the last in
        // hierarchy order wins.
        return GetComponentsInChildren<T>().Where(c => c.name.ToLower().Contains(name.ToLower())).LastOrDefault();
    }
}
