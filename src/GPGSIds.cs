/// <summary>
/// Holds one compile-time string constant used as the best-score leaderboard identifier.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_best_score = "YOUR_LEADERBOARD_ID";
}
