// Stand-in for the Play Games plugin's EndpointDetails: src only names it as the parameter of
// IDiscoveryListener.OnEndpointFound, so the struct holds nothing.
namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails
	{
	}
}
