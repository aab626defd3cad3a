/*
 * Editor button that collects the Text components in targetTexts lacking a FontUpdater into texts,
 * then adds one to each.
 */
using UnityEngine;
using System.Linq;
using Sirenix.OdinInspector;

public class TextFinder : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Text[] targetTexts;
    [SerializeField]
    private UnityEngine.UI.Text[] texts;

    [Button]
    public void FindNoFondUpdater()
    {
        texts = targetTexts.Where(t => t.GetComponent<FontUpdater>() == null).ToArray();
        foreach (var t in texts)
        {
            t.gameObject.AddComponent<FontUpdater>();
        }
    }
}
