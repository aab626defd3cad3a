/*
 * Holds serialized settings for map length, start position, spacing and a parent transform for
 * platforms.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class PlatformGenerator : SerializedMonoBehaviour
{
    [SerializeField] private int mapLength;
    [SerializeField] private Vector2 startPosition;
    [SerializeField] private float interval;

    [SerializeField] private Transform platformHolder;

    private void Generate(int mapLength)
    {
        
    }
}
