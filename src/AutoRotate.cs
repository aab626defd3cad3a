/*
 * Spins the object about Z by anglePerFrame degrees each frame, so its speed follows the frame
 * rate.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    [SerializeField] private float anglePerFrame;
    
    void Update()
    {
        transform.Rotate(new Vector3(0f, 0f, anglePerFrame));
    }
}
