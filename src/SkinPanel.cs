/*
 * Shows a champion's skins as a horizontal carousel, with one nav button per skin. SetChampion
 * rebuilds both lists together, so a skin and its nav button share the same index. Initialize
 * snaps to the saved skin, or to the first skin when the saved one is not owned. Arrows, nav
 * clicks, purchases and drags all move through SetIndex. SetIndex fades a window of neighbours
 * around the target, swaps the highlight, tweens the holder to centre the target, and saves the
 * choice only for purchased skins. The index field holds the previous position until the last line
 * of SetIndex overwrites it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkinPanel : MonoBehaviour
{
    [Header("Components")]
    [SerializeField]
    private UI_ChampionSkin skinUIPrefab;

    [SerializeField]
    private Button navElementPrefab;

    [SerializeField]
    private Transform skinHolder;

    [SerializeField]
    private Transform navHolder;

    [SerializeField]
    private Image selectedSkinImage;

    /// <summary>
    /// This is the accumulated horizontal drag distance needed to step by one skin.
    /// </summary>
    [SerializeField]
    private float flip;

    /// <summary>
    /// (maxDisplayElement - 1) / 2 neighbours stay visible on each side of the focused skin. For
    /// example, 3 gives one per side, and 4 also gives one.
    /// </summary>
    [SerializeField]
    private int maxDisplayElement = 3;

    [SerializeField]
    private float movingTime;

    [SerializeField]
    private float minDragDelta;

    private List<Button> navElements;

    private List<UI_ChampionSkin> skins;

    public ChampionSkin selectedSkin { get; private set; }

    private int focusingIndex;

    private HashSet<int> fadeIns;
    private HashSet<int> fadeOuts;

    private int index;

    private float dragDelta;

    private Tweener moving;

    private ChampionCard champion;

    /// <summary>
    /// This stays false until the first SetIndex, so the initial snap plays no flip sound.
    /// </summary>
    private bool isIndexed;

    private void Awake()
    {
        fadeIns = new HashSet<int>();
        fadeOuts = new HashSet<int>();
        navElements = new List<Button>();
        skins = new List<UI_ChampionSkin>();

        skinUIPrefab.gameObject.SetActive(false);
    }

    public void SetChampion(ChampionCard champion)
    {
        this.champion = champion;

        foreach (var skin in skins)
        {
            Destroy(skin.gameObject);
        }
        foreach (var n in navElements)
        {
            Destroy(n.gameObject);
        }
        skins.Clear();
        navElements.Clear();

        // The saved value is a position in champion.skins, not a skin id.
        int skin_index = PlayerPrefs.GetInt("skin_" + champion.id, 0);
        foreach (var s in champion.skins)
        {
            var skinUI = Instantiate(skinUIPrefab, skinHolder);
            skinUI.gameObject.SetActive(true);
            skinUI.SetSkin(s);
            skinUI.OnPurchased += () =>
            {
                // The position is looked up when the event fires instead of capturing the loop
                // counter, so it still holds after the list is rebuilt.
                int i = skins.IndexOf(skinUI);
                SetIndex(i);
            };

            skins.Add(skinUI);

            var navElement = Instantiate(navElementPrefab, navHolder);
            navElement.gameObject.SetActive(true);
            navElement.onClick.AddListener(() =>
            {
                int i = navElements.IndexOf(navElement);
                SetIndex(i);
            });

            navElements.Add(navElement);
            navElement.interactable = true;
        }
        // The saved skin is restored only if it is owned; otherwise the first skin is shown.
        if (champion.skins[skin_index].isPurchased)
        {
            Initialize(skin_index);
        }
        else
        {
            Initialize(0);
        }
    }

    public void Left()
    {
        if (index == 0) return;
        SetIndex(index - 1);
    }

    public void Right()
    {
        if (index == skins.Count - 1) return;
        SetIndex(index + 1);
    }

    private void Initialize(int index)
    {
        this.index = index;

        int skin_display_element = (maxDisplayElement - 1) / 2;
        for (int i = 0; i < skins.Count; i++)
        {
            // Passing true for the second argument makes the scale change instant instead of
            // tweened.
            skins[i].Highlight(i == index, true);
            if (i == index) continue;
            if (index - skin_display_element <= i && i <= index + skin_display_element)
            {
                fadeIns.Add(i);
                skins[i].Fade(true);
            }
            else
            {
                fadeOuts.Add(i);
                skins[i].Fade(false);
            }
        }

        isIndexed = false;
        // A duration of 0 places the holder without animation. Because this.index already equals
        // index, SetIndex skips both the highlight swap and the sound.
        SetIndex(index, 0);
        navElements[index].interactable = false;
        selectedSkinImage.sprite = SpriteStorage.GetChampionFullSprite(selectedSkin.championId, selectedSkin.id);
        skins[index].Highlight(true);
    }

    private void SetIndex(int index)
    {
        SetIndex(index, movingTime);
    }

    public void SetSkin(UI_ChampionSkin skin)
    {
        SetIndex(skins.IndexOf(skin));
    }

    private void SetIndex(int index, float movingTime)
    {
        if (isIndexed && this.index != index)
        {
            AudioManager.PlaySound("flip");
        }
        isIndexed = true;
        // Both sets are emptied first, so each skin ends up in exactly one of them on this pass.
        fadeIns.Clear();
        fadeOuts.Clear();
        int skin_display_element = (maxDisplayElement - 1) / 2;
        for (int i = 0; i < skins.Count; i++)
        {
            // For example, with maxDisplayElement 3 and index 4, skins 3 to 5 fade in and all
            // others fade out.
            if (index - skin_display_element <= i && i <= index + skin_display_element)
            {
                if (fadeIns.Contains(i)) continue;
                fadeOuts.Remove(i);
                fadeIns.Add(i);
                skins[i].Fade(true);
            }
            else
            {
                if (fadeOuts.Contains(i)) continue;
                fadeIns.Remove(i);
                fadeOuts.Add(i);
                skins[i].Fade(false);
            }
        }
        foreach (var fadeIn in fadeIns)
        {
            skins[fadeIn].Fade(true);
        }
        foreach (var fadeOut in fadeOuts)
        {
            skins[fadeOut].Fade(false);
        }

        // Highlight
        if (this.index != index)
        {
            skins[this.index].Highlight(false);
            skins[index].Highlight(true);
        }

        float x = transform.position.x;
        float dx = 0;
        // dx is the sum of the widths of every skin before the target plus half the target's
        // width, which is the distance from the holder's origin to the target's centre. For widths
        // 100, 100 and 150 with index 2, dx is 100 + 100 + 75 = 275, so the holder moves to -275.
        // The target's width already includes the focusing scale that Highlight just set.
        for (int i = 0; i < index; i++)
        {
            dx += skins[i].GetWidth();
        }
        dx += skins[index].GetWidth() / 2;
        x -= dx;

        // A running move is killed so that two tweens do not drive the holder at once.
        if (moving != null && moving.IsPlaying())
        {
            moving.Kill();
        }
        moving = skinHolder.transform.DOLocalMoveX(-dx, movingTime);

        // Unowned skins can be browsed but are never selected or saved.
        if (skins[index].skin.isPurchased)
        {
            selectedSkin = skins[index].skin;
            selectedSkinImage.sprite = SpriteStorage.GetChampionFullSprite(champion.id, skins[index].skin.id);
            PlayerPrefs.SetInt("skin_" + champion.id, index);
            PlayerPrefs.SetString($"stage_skin_{champion.id}", selectedSkin.id);
        }

        // The old nav button is re-enabled before the new one is disabled, so when both are the
        // same index it ends up disabled.
        navElements[this.index].interactable = true;
        navElements[index].interactable = false;

        this.index = index;
    }

    public void BeginDrag(BaseEventData eventData)
    {
        dragDelta = 0f;
    }

    public void Drag(BaseEventData eventData)
    {
        var pEventData = (PointerEventData)eventData;

        // This accumulates horizontal pointer movement since the last step or the start of the
        // drag.
        dragDelta += pEventData.delta.x;

        // A rightward drag past the flip distance steps to the previous skin, and a leftward drag
        // steps to the next. Resetting dragDelta makes each further flip distance step once more.
        if (flip < dragDelta && index != 0)
        {
            dragDelta = 0;
            Left();
        }
        else if (flip < -dragDelta && index != skins.Count - 1)
        {
            dragDelta = 0;
            Right();
        }
    }

    public void EndDrag(BaseEventData eventData)
    {
        dragDelta = 0f;
        // This re-centres on the current skin after a drag. No sound plays because the index is
        // unchanged.
        SetIndex(index);
    }
}
