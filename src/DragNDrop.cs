/*
 * Lets a UI image be dragged by the pointer and, when useId is set, stores its position in
 * PlayerPrefs under keys built from id, restoring it on Awake.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DragNDrop : MonoBehaviour, IDragHandler
{
    [SerializeField]
    private bool useId = false;
    [ShowIf("useId", true), SerializeField]
    private string id;

    private void Awake()
    {
        if(useId)
        {
            // Only the X key is checked, because Save always writes X and Y together.
            if (!PlayerPrefs.HasKey($"DRAG_N_DROP_X_{id}"))
                return;

            float x = PlayerPrefs.GetFloat($"DRAG_N_DROP_X_{id}");
            float y = PlayerPrefs.GetFloat($"DRAG_N_DROP_Y_{id}");
            transform.position = new Vector2(x, y);
        }
    }

    /// <summary>
    /// The Odin attribute also makes Save callable from the inspector.
    /// </summary>
    [Button]
    private void Save()
    {
        PlayerPrefs.SetFloat($"DRAG_N_DROP_X_{id}", transform.position.x);
        PlayerPrefs.SetFloat($"DRAG_N_DROP_Y_{id}", transform.position.y);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Adds the pointer movement since the previous drag event, and each drag step saves when
        // useId is set.
        transform.position += (Vector3)eventData.delta;

        if(useId)
            Save();
    }
}
