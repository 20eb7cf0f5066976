/*
 * Holds a member ID with a page number and page size for a paged history request. There is no
 * constructor, so all three start at zero until set.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class GetTransactionHistoryModel
    {
        [JsonProperty("memberID")]
        public int MemberId { get; set; }

        [JsonProperty("currentPage")]
        public int CurrentPage { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { get; set; }
    }
}
