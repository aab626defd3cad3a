/*
 * Runs the title screen. Play is enabled after a short delay, the phone-state permission is
 * requested once, and on Play the store scene loads asynchronously with a progress bar. A
 * PlayerPrefs flag remembers that the permission prompt was shown. After the answer the scene
 * reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using PartaGames.Android;


public class TitleScene : MonoBehaviour
{
	public const string READ_PERMISSION = "android.permission.READ_PHONE_STATE";

    [SerializeField] private FloatingMessage message = null;
    [SerializeField] private Slider progressBar = null;
    [SerializeField] private GameObject loading = null, pressAnyKey = null;

    private bool canPlay = false;

    private void Start()
    {
        System.Action OnComplete = ()=>{canPlay = true;};
        StartCoroutine(Extension_Coroutine.After(OnComplete, 0.3f));
        // With no stored flag, the default is 1 when the permission is already granted, so users
        // who have it are never prompted.
        bool hasRequestReadPermission = PlayerPrefs.GetInt("READ_PERMISSION", PermissionGranterUnity.IsPermissionGranted(READ_PERMISSION) ? 1 : 0) == 1;
        if(!hasRequestReadPermission)
            FloatCheckPermission();
    }

	private void FloatCheckPermission()
	{
        message.Float(()=>{
            PermissionGranterUnity.GrantPermission(TitleScene.READ_PERMISSION, (string pName, bool isGranted)=>{
                // The flag is stored whether or not the permission was granted, so the prompt
                // appears only once. The reload then restarts Start, where the flag skips the
                // prompt.
                canPlay = isGranted;
                if(isGranted)
                    Analytics.CustomEvent("READ_PERMISSION");
				PlayerPrefs.SetInt("READ_PERMISSION", 1);
                SceneManager.LoadScene("TitleScene");
            });
        });
	}

    public void Play()
    {
        if(!canPlay)
            return;
        pressAnyKey.gameObject.SetActive(false);
        loading.gameObject.SetActive(true);
        StartCoroutine(Starting());
    }

	/// <summary>
	/// Copies the load progress into the slider each frame until the scene finishes loading.
	/// </summary>
	IEnumerator Starting()
    {
        var op = SceneManager.LoadSceneAsync("StoreScene");
        var player = Player.instance;
        while(!op.isDone)
        {
            progressBar.value = op.progress;
            yield return new WaitForEndOfFrame();
        }
    }

    private void ConvertPlayerData()
    {
        FileManager.LoadPlayerData();
    }
}
