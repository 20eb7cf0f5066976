/*
 * Queries the Google Maps web API for place autocomplete suggestions and for the coordinates of a
 * place id. Each call builds its own HttpClient against the configured base URL, sends the API key
 * in the query string, and deserializes the JSON body with Newtonsoft.Json on a thread-pool task.
 * Failures do not reach the caller as exceptions. An unsuccessful status, a blank body or a body
 * equal to "ERROR" yields an empty list or null, and caught exceptions yield the same.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Infrastructure.Models.Api.GoogleMaps;
using Newtonsoft.Json;
using GooglePlacesApi.Models;

namespace Infrastructure.Services.GoogleMaps
{
    /// <summary>
    /// Implements all logic related to Google features. <see cref="IGoogleMapsApiService"/>
    /// </summary>
    public class GoogleMapsApiService : IGoogleMapsApiService
    {
        private const string Country = "US";

        /// <summary>
        /// Returns a new client that accepts only JSON; the caller owns it and disposes it with a
        /// using declaration.
        /// </summary>
        private HttpClient CreateClient()
        {
            var httpClient = new HttpClient
            {
                BaseAddress = new Uri(AppConfiguration.GoogleMapsApiUrl)
            };
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }

        public async Task<List<Prediction>> GetPredictionPlaces(string text)
        {
            try
            {
                using var httpClient = CreateClient();
                var httpResponse = new HttpResponseMessage();
                // The user's text is data-escaped so spaces and ampersands cannot break the query
                // string; for example "Main St & 5th" is sent as "Main%20St%20%26%205th".
                httpResponse = await httpClient.GetAsync($"api/place/autocomplete/json?input={Uri.EscapeDataString(text)}&key={AppConfiguration.GoogleMapsApiKey}").ConfigureAwait(false);
                if (httpResponse.IsSuccessStatusCode)
                {
                    var content = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var json = content;
                    if (!string.IsNullOrWhiteSpace(json) && json != "ERROR")
                    {
                        // Deserialization runs through Task.Run, off the calling thread.
                        var result = await Task.Run(() => JsonConvert.DeserializeObject<GooglePlaceAutoCompleteResult>(json)).ConfigureAwait(false);
                        return result.AutoCompletePlaces;
                    }
                    return new List<Prediction>();
                }
                return new List<Prediction>();
            }
            catch (Exception e)
            {
                // Prediction failures are reported to App Center and turned into an empty list, so
                // callers never receive null from this method.
                Crashes.TrackError(e);

                return new List<Prediction>();
            }
        }

        public async Task<Location> GetPlaceCoordinate(string placeId)
        {
            try
            {
                using var httpClient = CreateClient();
                var httpResponse = await httpClient.GetAsync($"api/geocode/json?place_id={Uri.EscapeUriString(placeId)}&key={AppConfiguration.GoogleMapsApiKey}").ConfigureAwait(false);
                if (httpResponse.IsSuccessStatusCode)
                {
                    var content = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var json = content;
                    if (!string.IsNullOrWhiteSpace(json) && json != "ERROR")
                    {
                        var result = await Task.Run(() => JsonConvert.DeserializeObject<GoogleGeocodingResult>(json)).ConfigureAwait(false);
                        // Only the first geocoding result is used, and an empty result list gives
                        // null through the null-conditional.
                        return result.Results.FirstOrDefault()?.Geometry.Location;
                    }
                    return null;
                }
                return null;
            }
            catch (Exception)
            {
                // Unlike predictions, lookup exceptions are not reported; the caller just gets
                // null, the same as for a place with no result.
                return null;
            }
        }
    }
}
