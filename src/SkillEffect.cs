/*
 * Holds inspector-set min and max Vector3 values.
 */
using UnityEngine;
using DG.Tweening;

public class SkillEffect : MonoBehaviour
{
    [SerializeField] private Vector3 min;
    [SerializeField] private Vector3 max;

    private void Awake()
    {
    }
}
