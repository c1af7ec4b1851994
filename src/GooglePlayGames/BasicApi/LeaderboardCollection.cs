/*
 * Numbering starts at 1, so Social is 2 and the default 0 names no member.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1,
        Social
    }
}
