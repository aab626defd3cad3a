/*
 * Plays staged entrance and exit tweens for groups of CanvasGroups with DOTween. Ready shrinks or
 * grows every element to cSize and hides it, and Recovery snaps all back to full size and opacity.
 * AnimatingElements reveals one list's elements one after another, playing a sound for each, and
 * keeps their sequences so DisappearAll can kill them. DisappearAll stops pending reveals, snaps
 * everything visible, then fades all elements back toward cSize in turn.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;

public class ChampionRankingUIAnimation : SerializedMonoBehaviour
{
    [SerializeField] private AudioClip panelSound;
    [SerializeField] private AudioClip elementSound;
    [SerializeField] private List<List<CanvasGroup>> elementLists;
    [SerializeField] private float cInterval;
    [SerializeField] private float cDuring;
    [SerializeField] private float cSize = 1.0f;

    /// <summary>
    /// Only entrance sequences are kept; exit sequences run unreferenced.
    /// </summary>
    private List<Sequence> entrances = new List<Sequence>();

    [Button]
    private void Ready()
    {
        foreach (var elementList in elementLists)
        {
            foreach (var element in elementList)
            {
                element.transform.localScale = Vector3.one * cSize;
                element.alpha = 0;
            }
        }
    }

    [Button]
    private void Recovery()
    {
        foreach (var elementList in elementLists)
        {
            foreach (var element in elementList)
            {
                element.transform.localScale = Vector3.one;
                element.alpha = 1;
            }
        }
    }
    
    private void AnimateElements(int index)
    {
        StartCoroutine(AnimatingElements(index));
    }

    private void DisappearAll()
    {
        // Stopping coroutines first prevents reveal steps still waiting from starting new
        // sequences after the kill.
        StopAllCoroutines();
        foreach (var entrance in entrances) entrance.Kill();
        entrances.Clear();
        // Snapping to full opacity makes every fade start from a visible state, even for elements
        // whose reveal never began.
        Recovery();
        StartCoroutine(Disappearing());
    }

    private void ActiveFalse()
    {
        gameObject.SetActive(false);
    }

    IEnumerator Disappearing()
    {
        foreach (var elementList in elementLists)
        {
            foreach (var element in elementList)
            {
                var seq = DOTween.Sequence();

                seq.Append(element.transform.DOScale(cSize, cDuring));
                seq.Join(element.DOFade(0, cDuring));
                
                // Each element starts cInterval after the one before, e.g. ten elements at 0.1
                // seconds means the last starts 0.9 seconds in.
                yield return new WaitForSeconds(cInterval);
            }
        }
    }

    IEnumerator AnimatingElements(int index)
    {
        // The panel sound plays once, then the element sound for each element of this list.
        AudioManager.PlaySound(panelSound);
        
        foreach (var element in elementLists[index])
        {
            AudioManager.PlaySound(elementSound);
            
            var seq = DOTween.Sequence();

            seq.Append(element.transform.DOScale(1, cDuring));
            seq.Join(element.DOFade(1, cDuring));
            entrances.Add(seq);

            yield return new WaitForSeconds(cInterval);
        }
    }
}
