/*
 * Displays an integer as a row of toggles. maxValue sets how many toggles are taken from a
 * GameObjectPool of the prefab, and value turns on the first value of them. Initialize must run
 * before SetMaxValue or SetValue, since it creates the list and the pool; later Initialize calls
 * only resize and refill.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Sirenix.OdinInspector;

[RequireComponent(typeof(HorizontalLayoutGroup))]
[RequireComponent(typeof(CanvasGroup))]
public class ToggleGuageBar : MonoBehaviour
{
    [SerializeField]
    private Toggle prefab;

    private List<Toggle> toggles;

    private GameObjectPool<Toggle> pool;
    private HorizontalLayoutGroup _hlg;

    public int value { get; private set; }
    public int maxValue { get; private set; }
    private HorizontalLayoutGroup hlg
    {
        get
        {
            if (_hlg == null)
                _hlg = GetComponent<HorizontalLayoutGroup>();
            return _hlg;
        }
    }

    bool isInitialized = false;

    private void Reset()
    {
        prefab = GetComponentInChildren<Toggle>();
        // With raycasts blocked off, the toggles only display and can't be clicked.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void Initialize(int maxValue)
    {
        Initialize(maxValue, maxValue);
    }

    public void Initialize(int maxValue, int value)
    {
        this.maxValue = int.MinValue;
        this.value = int.MinValue;
        if (isInitialized)
        {
            SetMaxValue(maxValue);
            SetValue(value);
            return;
        }
        isInitialized = true;

        toggles = new List<Toggle>();

        // The prefab is hidden so the template itself is not shown.
        prefab.gameObject.SetActive(false);
        pool = new GameObjectPool<Toggle>(prefab, maxValue, transform, toggle =>
         {
             toggle.transform.SetParent(transform, false);
         });

        SetMaxValue(maxValue);
        SetValue(value);

        // Forcing a canvas update and re-enabling the object and layout group makes the new
        // toggles get laid out right away.
        Canvas.ForceUpdateCanvases();
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        hlg.enabled = false;
        hlg.enabled = true;
    }

    [Button]
    public void SetMaxValue(int maxValue)
    {
        this.maxValue = maxValue;

        if (toggles.Count < maxValue)
        {
            int n = maxValue - toggles.Count;
            for (int i = 0; i < n; ++i)
            {
                toggles.Add(pool.GetPooledObject());
            }
        }
        if (maxValue < toggles.Count)
        {
            // Surplus toggles are removed from the end and deactivated, so going from 5 to 3 hides
            // the last two.
            int n = toggles.Count - maxValue;
            for (int i = 0; i < n; ++i)
            {
                var toggle = toggles[toggles.Count - 1];
                toggles.Remove(toggle);
                toggle.gameObject.SetActive(false);
            }
        }

        SetValue(value);
    }

    [Button]
    public void SetValue(int value)
    {
        this.value = value;

        // With value 2 and three toggles, toggles 0 and 1 are on and 2 is off; zero or less turns
        // all off.
        for (int i = 0; i < toggles.Count; i++)
            toggles[i].isOn = i < value;
    }
}
