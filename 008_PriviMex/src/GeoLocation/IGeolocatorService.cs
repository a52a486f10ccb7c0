/*
 * Contract for tracking a geolocation entry and for checking whether a request may be made, given
 * a tracking interval.
 */
using System.Threading.Tasks;
using PriviMex.GeoLocationDatabase;

namespace PriviMex.GeoLocation
{
	public interface IGeolocatorService
	{
		Task TrackPosition(GeolocationEntry entry);

		Task<bool> CanMakeRequest(long trackingInterval);
	}
}
