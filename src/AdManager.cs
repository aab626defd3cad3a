using System;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded ads through Unity Ads; the reward callback runs only when the ad was watched to the end.
/// </summary>
public static class AdManager
{
    const string rewardedVideo = "rewardedVideo";

    public static bool CanShow() => Advertisement.IsReady(rewardedVideo);

    public static void Show(Action OnSuccess) => Show(rewardedVideo, OnSuccess, null);

    public static void Show(string placement, Action OnSuccess, Action OnFail)
    {
        Advertisement.Show(placement, new ShowOptions
        {
            resultCallback = result =>
            {
                if (result == ShowResult.Finished) OnSuccess?.Invoke();
                else OnFail?.Invoke();
            }
        });
    }
}
