/*
 * Store search parameters: an address, latitude and longitude as strings and a distance sent as
 * mile, compared by value.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class GetStoreRequestModel
    {
        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("latitude")]
        public string Latitude { get; set; }

        [JsonProperty("longitude")]
        public string Longitude { get; set; }

        [JsonProperty("mile")]
        public int Distance { get; set; }

        /// <summary>
        /// Two requests are equal when all four fields match; strings compare ordinally, so
        /// coordinates compare as text and 40.5 differs from 40.50.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj is GetStoreRequestModel specificObj)
            {
                return Longitude == specificObj.Longitude &&
                    Latitude == specificObj.Latitude &&
                    Distance == specificObj.Distance &&
                    Address == specificObj.Address;
            }
            else
            {
                // Any object that is not a GetStoreRequestModel falls back to object.Equals, which
                // compares references.
                return base.Equals(obj);
            }
        }
    }
}
