// Stand-in for Xamarin.Forms.Maps' Position, Distance and MapSpan: real span/radius maths on a spherical earth.
using System;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = Math.Min(Math.Max(longitude, -180.0), 180.0);
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public struct Distance
    {
        const double MetersPerMile = 1609.344;
        readonly double _meters;

        Distance(double meters)
        {
            _meters = meters;
        }

        public double Miles => _meters / MetersPerMile;

        /// <summary>
        /// Internal here, while Xamarin.Forms.Maps' Distance exposes Kilometers publicly.
        /// </summary>
        internal double Kilometers => _meters / 1000;

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
    }

    /// <summary>A centre with latitude and longitude extents; the radius is half the smaller extent.</summary>
    public sealed class MapSpan
    {
        const double EarthRadiusKm = 6371;
        const double EarthCircumferenceKm = EarthRadiusKm * 2 * Math.PI;
        const double MinimumRangeDegrees = 0.001 / 111;

        readonly double _latitudeDegrees;
        readonly double _longitudeDegrees;

        MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            _latitudeDegrees = Math.Min(Math.Max(latitudeDegrees, MinimumRangeDegrees), 90.0);
            _longitudeDegrees = Math.Min(Math.Max(longitudeDegrees, MinimumRangeDegrees), 180.0);
        }

        public Position Center { get; }

        public Distance Radius
        {
            get
            {
                var latitudeKm = _latitudeDegrees / 360 * EarthCircumferenceKm;
                var longitudeKm = _longitudeDegrees / 360 * LatitudeCircumferenceKm(Center);
                return Distance.FromKilometers(Math.Min(latitudeKm, longitudeKm) / 2);
            }
        }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) =>
            new MapSpan(center,
                2 * radius.Kilometers / EarthCircumferenceKm * 360,
                2 * radius.Kilometers / LatitudeCircumferenceKm(center) * 360);

        static double LatitudeCircumferenceKm(Position position) =>
            EarthCircumferenceKm * Math.Cos(position.Latitude * Math.PI / 180.0);
    }
}
