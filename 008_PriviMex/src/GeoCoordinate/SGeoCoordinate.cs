using System;

namespace PriviMex.GeoCoordinate
{
    /// <summary>
    /// A position in degrees. The Dravofen services take it in units of 1/360000 of a degree.
    /// </summary>
    public class SGeoCoordinate
    {
        private const double DravofenUnitsPerDegree = 360000;

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public SGeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public long GetLatitudeForDravofenServices()
        {
            return (long)Math.Round(Latitude * DravofenUnitsPerDegree);
        }

        public long GetLongitudeForDravofenServices()
        {
            return (long)Math.Round(Longitude * DravofenUnitsPerDegree);
        }
    }
}
