/*
 * Plays a "dust" effect at this object's position every `dustInterval` seconds, in an endless
 * coroutine started in `Start`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dusting_JX_U : MonoBehaviour
{
    [Header("Dust")]
    [SerializeField]
    EffectAnimator dustPrefab;

    [SerializeField]
    float dustInterval = 0.1f;

    void Start()
    {
        StartCoroutine(Dusting());
    }

    IEnumerator Dusting()
    {
        while (true)
        {
            EffectAnimator.Play("dust", transform.position);
            yield return new WaitForSeconds(dustInterval);
        }
    }
}
