/*
 * Switches scenes asynchronously behind a progress bar and a fade, reached through a static
 * instance. LoadScene forwards to the instance, which starts the Loading coroutine. The loader
 * survives the scene change, destroys itself once loading finishes and then runs the completion
 * callback.
 */
using Field;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : AdvStaticComponent<SceneLoader> {
    public const string STAGE = "Stage";
    public const string TIER_STAGE = "StageScene2";
    public const string STORE_SCENE = "StoreScene";

    [SerializeField]
    private ProgressBar progressBar;

    [SerializeField]
    private Text helpText;

    //----------함수----------
    public static void LoadStoreScene() {
        LoadScene(STORE_SCENE);
    }

    public static void LoadScene(string sceneId, Action OnComplete = null)
        => instance._LoadScene(sceneId, OnComplete);

    private void _LoadScene(string sceneId, Action OnComplete = null) {
        Debug.Log($"Load Scene : {sceneId.Fill("White")}");

        progressBar.maxValue = 100;
        helpText.text = "간단한 티이이이이입";
        StartCoroutine(Loading(sceneId, OnComplete));
    }

    private IEnumerator Loading(string sceneId, Action OnComplete) {
        // Resets time scale to 1 in case the previous scene slowed or paused time.
        Time.timeScale = 1;
        DontDestroyOnLoad(gameObject);

        var sync = SceneManager.LoadSceneAsync(sceneId);

        DarkChange.Change(true, 1);

        while(!sync.isDone) {
            yield return new WaitForEndOfFrame();
            // Shown as a whole percentage against the maximum of 100 set before loading.
            progressBar.value = (int) (sync.progress * 100);
        }

        DarkChange.Change(false, 1f);
        Destroy(gameObject);
        OnComplete?.Invoke();
    }
}
