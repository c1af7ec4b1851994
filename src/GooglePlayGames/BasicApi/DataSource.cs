/*
 * ReadCacheOrNetwork is 0, so a default DataSource allows cached reads.
 */
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }
}
