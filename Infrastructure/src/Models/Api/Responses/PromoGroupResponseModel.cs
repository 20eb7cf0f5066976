/*
 * Wire form of a promotion group: id and name, nullable quantity bounds and the raw item list;
 * unlike PromoGroup, Items is null when the key is absent.
 */
using System.Collections.Generic;
using Infrastructure.Models.Api.Promo;
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class PromoGroupResponseModel
    {
        [JsonProperty("fromQuantity")]
        public int? FromQuantity { get; set; }

        [JsonProperty("groupName")]
        public string GroupName { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("items")]
        public IEnumerable<PromoGroupItemResponseModel> Items { get; set; }

        [JsonProperty("toQuantity")]
        public int? ToQuantity { get; set; }
    }
}
