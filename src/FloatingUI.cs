using System;
using UnityEngine;

/// <summary>
/// A popup panel: Float shows it, Close hides it; with useBackButtonClose the back button closes it.
/// Nothing here waits on scaled time, so it opens while the game is paused.
/// </summary>
public class FloatingUI : MonoBehaviour
{
    [SerializeField]
    protected bool useBackButtonClose = true;

    public event Action OnFloat;
    public event Action OnClose;

    private bool isInitialized;

    /// <summary>
    /// Runs once, on Awake or on the first Float, whichever comes first.
    /// </summary>
    protected virtual void Initialize()
    { }

    protected virtual void Awake() => TryInitialize();

    private void TryInitialize()
    {
        if (isInitialized)
            return;
        isInitialized = true;
        Initialize();
    }

    public void Float()
    {
        TryInitialize();
        gameObject.SetActive(true);
        if (useBackButtonClose)
            InputManager.AddBackButtonEvent(Close);
        OnFloat?.Invoke();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        InputManager.TryRemoveBackButtonEvent(Close);
        OnClose?.Invoke();
    }
}
