/*
 * Returns Google Places predictions for typed text and a Location for a given place id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GooglePlacesApi.Models;

namespace Infrastructure.Services.GoogleMaps
{
    public interface IGoogleMapsApiService
    {
        Task<List<Prediction>> GetPredictionPlaces(string text);

        Task<Location> GetPlaceCoordinate(string placeId);
    }
}
