/*
 * Contract for getting an SGeoCoordinate: a fresh fix with a 30-second default timeout, the last
 * known one, or a cached one synchronously.
 */
using System.Threading.Tasks;
using PriviMex.GeoCoordinate;

namespace PriviMex.GeoLocation
{
	public interface IGeolocator
	{
		Task<SGeoCoordinate> GetPositionAsync(int timeoutInSeconds = 30);

		Task<SGeoCoordinate> GetLastKnownPositionAsync();

		SGeoCoordinate GetCachedPosition();
	}
}
