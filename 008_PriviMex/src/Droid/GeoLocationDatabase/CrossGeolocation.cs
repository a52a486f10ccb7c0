using System;
using PriviMex.GeoLocationDatabase;

namespace PriviMex.Droid.GeoLocationDatabase
{
    /// <summary>
    /// The one geolocation database manager of the process: its Firebase app may be initialized
    /// only once, so the demo-contact, chat and tracking services share it.
    /// </summary>
    internal static class CrossGeolocation
    {
        private static readonly Lazy<IGeolocation> _current = new Lazy<IGeolocation>(() => new FirebaseGeolocationManager());

        public static IGeolocation Current => _current.Value;
    }
}
