/*
 * Two read modes, where ReadCacheOrNetwork is the zero default and ReadNetworkOnly is one.
 */
namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}
}
