/*
 * Wire shape of a promotion group item as the API sends it: one group id tagged by a letter
 * string, and excluded as a nullable integer; every field may be absent and then stays null.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Promo
{
    public class PromoGroupItemResponseModel
    {
        [JsonProperty("articleId")]
        public int? ArticleId { get; set; }

        [JsonProperty("excluded")]
        public int? Excluded { get; set; }

        [JsonProperty("groupId")]
        public int? GroupId { get; set; }

        [JsonProperty("groupLetter")]
        public string GroupLetter { get; set; }

        [JsonProperty("quantity")]
        public int? Quantity { get; set; }
    }
}
