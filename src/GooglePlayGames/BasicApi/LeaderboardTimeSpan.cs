/*
 * Daily is 1, Weekly 2 and AllTime 3, so 0 names no member.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly,
        AllTime
    }
}
