using UnityEngine;

/// <summary>
/// Reports achievements to the signed-in social platform.
/// </summary>
public static class AchieveEvent
{
    public static void Complete(string achievementId)
    {
        Social.ReportProgress(achievementId, 100.0, success => Debug.Log("achievement " + achievementId + ": " + success));
    }
}
