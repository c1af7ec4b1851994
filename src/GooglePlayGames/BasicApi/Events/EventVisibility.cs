/*
 * Hidden is 1 and Revealed 2, so the default 0 names no member.
 */
namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed
    }
}
