/*
 * Unknown is -1, so File gets 0 and is the default, and Stream is 1.
 */
namespace GooglePlayGames.BasicApi
{
    public enum VideoCaptureMode
    {
        Unknown = -1,
        File,
        Stream
    }
}
