/*
 * Json.NET shapes for Google Geocoding and Place Autocomplete replies; location, address component
 * and prediction types come from GooglePlacesApi.Models. Status is the raw string Google returns,
 * such as OK or ZERO_RESULTS, and nothing here interprets it.
 */
using GooglePlacesApi.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.GoogleMaps
{
    public class Geometry
    {
        [JsonProperty("location")]
        public Location Location { get; set; }
        [JsonProperty("location_type")]
        public string Location_type { get; set; }
    }

    public class GoogleGeocodingResult
    {
        [JsonProperty("results")]
        public List<Result> Results { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
    }

    public class GooglePlaceAutoCompleteResult
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        /// <summary>
        /// The JSON key predictions is read into AutoCompletePlaces; these Prediction items are
        /// what GoogleMapsMapper turns into addresses.
        /// </summary>
        [JsonProperty("predictions")]
        public List<Prediction> AutoCompletePlaces { get; set; }
    }

    public class Result
    {
        [JsonProperty("address_components")]
        public List<AddressComponent> AddressComponents { get; set; }
        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }
        [JsonProperty("geometry")]
        public Geometry Geometry { get; set; }
        [JsonProperty("place_id")]
        public string Place_id { get; set; }
    }
}
