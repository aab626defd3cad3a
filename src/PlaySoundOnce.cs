using UnityEngine;

/// <summary>
/// Plays its clip once each time the object is enabled, unless turned off.
/// </summary>
public class PlaySoundOnce : MonoBehaviour
{
    [SerializeField]
    AudioClip clip;

    public bool isEnabled { get; set; } = true;

    void OnEnable()
    {
        if (isEnabled)
            AudioManager.PlaySound(clip);
    }
}
