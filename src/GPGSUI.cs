/*
 * Drives the Google Play Games buttons for sign-in, leaderboards, achievements and cloud save or
 * load. Each action signs in first when needed and passes itself as the success callback, so a
 * single tap both signs in and runs the action. Button colours show sign-in state, and the load
 * button turns green only after an asynchronous check finds a cloud file. A save also runs when
 * the application quits.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class GPGSUI : MonoBehaviour
{
    [SerializeField] private Button signButton;
    [SerializeField] private Button leaderButton;
    [SerializeField] private Button achievButton;
    [SerializeField] private Button saveButton;
    [SerializeField] private Button loadButton;
    [SerializeField] private Color green;
    [SerializeField] private Color red;
    [SerializeField] private Color grey;

    /// <summary>
    /// Read live on each access, so it always reflects the current authentication state.
    /// </summary>
    private static bool signed => Social.localUser.authenticated;

    private void Awake()
    {
        UpdateUI();

        signButton.onClick.AddListener(() =>
        {
            if (signed) MessageUI.Float("이미 로그인 되어 있음");
            else SignIn(null);
        });

        leaderButton.onClick.AddListener(() =>
        {
            // The method group becomes the Action run after a successful sign-in.
            if (!signed) SignIn(PlayGamesPlatform.Instance.ShowLeaderboardUI);
            else PlayGamesPlatform.Instance.ShowLeaderboardUI();
        });

        achievButton.onClick.AddListener(() =>
        {
            if (!signed) SignIn(PlayGamesPlatform.Instance.ShowAchievementsUI);
            else PlayGamesPlatform.Instance.ShowAchievementsUI();
        });

        saveButton.onClick.AddListener(() =>
        {
            if (!signed) SignIn(Save);
            else
            {
                var loading = Loading.Wait("파일 저장중... ");
                CloudFileManager.SaveGame(result =>
                {
                    loading.Stop();

                    if (result == SavedGameRequestStatus.Success) MessageUI.Float("저장 성공!");
                    else MessageUI.Float("저장 실패 : " + result);
                });
            }
        });
        
        loadButton.onClick.AddListener(() =>
        {
            // Shows current and saved levels in a confirm dialog; confirming loads the file and,
            // on success, reloads the title scene.
            Action LoadGame = () =>
            {
                var loading = Loading.Wait("저장된 데이터 확인 중...");
                CloudFileManager.GetSavedLevel(savedLevel =>
                {
                    loading.Stop();

                    string confirmMessage =
                        "<color=red>경고!</color> 기존의 데이터가 지워집니다.\n" +
                        "파일을 불러오시겠습니까?\n" +
                        $"현재 레벨 : {CloudFileManager.GetLevel().ToString().Fill("White")}\n" +
                        $"저장된 레벨 : {savedLevel.ToString().Fill("White")}";

                    DialogUI.Float(confirmMessage,
                        () =>
                        {
                            loading = Loading.Wait("파일 불러오는 중...");
                            CloudFileManager.LoadGame(result =>
                            {
                                loading.Stop();

                                if (result == SavedGameRequestStatus.Success) DarkChange.LoadScene("TitleScene");
                                else MessageUI.Float("로드 실패 : " + result);
                            });
                        }, loading.Stop);
                });
            };
            
            if (!signed) SignIn(LoadGame);
            else LoadGame.Invoke();
        });
    }

    private void OnApplicationQuit()
    {
        // When not signed in, this starts a sign-in with Save as its callback.
        Save();
    }

    private void SignIn(Action OnSuccess)
    {
        Loading loading = Loading.Wait();
        Debug.Log("Sign..");
        Social.localUser.Authenticate(result =>
        {
            Debug.Log("Fail..");
            loading.Stop();
            // Runs on both outcomes so the button colours match the new state.
            UpdateUI();

            if (result == false)
            {
                MessageUI.Float("인증 : 실패");
                return;
            }

            OnSuccess?.Invoke();
        });
    }

    private void Save()
    {
        if (!signed)
        {
            // Passing itself means a successful sign-in reruns this method, which then takes the
            // save branch.
            SignIn(Save);
        }
        else
        {
            var loading = Loading.Wait("파일 저장중... ");
            CloudFileManager.SaveGame(result =>
            {
                loading.Stop();

                if (result == SavedGameRequestStatus.Success) MessageUI.Float("저장 성공!");
                else MessageUI.Float("저장 실패 : " + result);
            });
        }
    }

    [Button]
    private void UpdateUI()
    {
        signButton.targetGraphic.color = signed ? green : red;
        leaderButton.targetGraphic.color = signed ? green : grey;
        achievButton.targetGraphic.color = signed ? green : grey;
        saveButton.targetGraphic.color = signed ? green : grey;
        // Load starts grey and turns green only if the asynchronous existence check reports a
        // file.
        loadButton.targetGraphic.color = grey;
        
        if(signed)
            CloudFileManager.ExistFile(exist => loadButton.targetGraphic.color = exist ? green : grey);
    }

    [Button]
    private void AllGreen()
    {
        // Sets every button green regardless of sign-in state.
        loadButton.targetGraphic.color = saveButton.targetGraphic.color = achievButton.targetGraphic.color = leaderButton.targetGraphic.color = signButton.targetGraphic.color = green;
    }
}
