/*
 * JSON body holding an integer sale and a string sale id; the constructor sets both, and both
 * setters stay public.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class AddFundsToCardRequestModel
    {
        public AddFundsToCardRequestModel(int sale, string uniqueSaleId)
        {
            Sale = sale;
            UniqueSaleId = uniqueSaleId;
        }

        [JsonProperty("sale")]
        public int Sale { get; set; }

        /// <summary>
        /// The wire key keeps the uppercase ID spelling, so renaming the property leaves the JSON
        /// unchanged.
        /// </summary>
        [JsonProperty("uniqueSaleID")]
        public string UniqueSaleId { get; set; }


    }
}
