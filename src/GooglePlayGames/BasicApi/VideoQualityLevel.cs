/*
 * Unknown is -1, so SD is 0 and the default, then HD 1 up to FullHD 3.
 */
namespace GooglePlayGames.BasicApi
{
    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD,
        HD,
        XHD,
        FullHD
    }
}
