/// <summary>
/// Google Play Games ids of the leaderboards and achievements.
/// </summary>
public static class GPGSResources
{
    public static string GetTierLeaderBoardId(string champion, Tier tier) => string.Format("leaderboard_{0}_{1}", champion, tier).ToLower();

    public static string GetPurchaseAchieve(string champion) => string.Format("achievement_purchase_{0}", champion).ToLower();
}
