/*
 * Measures great-circle distance with the haversine formula, and frames a route by its points'
 * bounding box: the box's centre, plus the distance in kilometres from that centre to the
 * north-east corner.
 */
using System;
using System.Linq;
using Infrastructure.Enums;
using Xamarin.Forms.Maps;

namespace Infrastructure.Utils.Extensions
{
    public static class LocationExtensions
    {
        /// <summary>
        /// Great-circle (haversine) distance between two points.
        /// </summary>
        public static double CalculateDistance(this double latitude1, double longitude1, double latitude2, double longitude2, GeoCodeCalcMeasurementEnum measurement)
        {
            var earthRadius = measurement == GeoCodeCalcMeasurementEnum.Miles ? 3958.8 : 6371.0;
            var dLat = ToRadians(latitude2 - latitude1);
            var dLon = ToRadians(longitude2 - longitude1);
            var a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(ToRadians(latitude1)) * Math.Cos(ToRadians(latitude2)) * Math.Pow(Math.Sin(dLon / 2), 2);
            // Math.Min keeps rounding from pushing the root above 1, where Asin gives NaN; two
            // antipodal points give a = 1 and a distance of π times the radius.
            return earthRadius * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        /// <summary>
        /// The centre of the route's bounding box and the distance in kilometres from it to a
        /// corner; an empty route gives the default map position.
        /// </summary>
        public static Tuple<Position, double> GetRouteCenter(this Polyline route)
        {
            // This comes first because LINQ Min and Max throw on an empty sequence.
            if (!route.Geopath.Any())
            {
                return Tuple.Create(Constants.AppConstants.LocationConstants.DefaultMapPosition, 0d);
            }

            var south = route.Geopath.Min(p => p.Latitude);
            var north = route.Geopath.Max(p => p.Latitude);
            var west = route.Geopath.Min(p => p.Longitude);
            var east = route.Geopath.Max(p => p.Longitude);
            var center = new Position((south + north) / 2, (west + east) / 2);
            // For a box from 0,0 to 2,2, the centre is 1,1 and the corner is about 157 km away.
            return Tuple.Create(center, center.Latitude.CalculateDistance(center.Longitude, north, east, GeoCodeCalcMeasurementEnum.Kilometers));
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
