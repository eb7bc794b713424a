/// <summary>
/// Play Games ids of the leaderboard and the achievements (placeholders).
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_ochki = "leaderboard_ochki";
    public const string achievement_bronze = "achievement_bronze";
    public const string achievement_silver = "achievement_silver";
    public const string achievement_glod = "achievement_glod";
    public const string achievement_grand_master = "achievement_grand_master";
    public const string achievement_complete = "achievement_complete";
}
