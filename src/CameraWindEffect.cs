/*
 * Holds a serialized rate in the Inspector; its Awake does nothing.
 */
using UnityEngine;

public class CameraWindEffect : MonoBehaviour
{
    [SerializeField]
    float rate;

    private void Awake() {
    }

}
