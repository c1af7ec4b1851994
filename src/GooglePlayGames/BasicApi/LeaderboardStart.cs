/*
 * TopScores is 1 and PlayerCentered is 2, so 0 names no member.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered
    }
}
