/*
 * Plays the assigned clip through AudioManager on each click of the Button on this object; Reset
 * fills the button field, and a missing clip registers nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonClickSound : MonoBehaviour
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private AudioClip clip;

    private void Reset()
    {
        button = GetComponent<Button>();
    }

    private void Awake()
    {
        if (clip == null)
            return;

        button.onClick.AddListener(() => AudioManager.PlaySound(clip));
    }
}
