/*
 * Holds one comment entry with a code, description, ID and optional gid. Its properties and JSON
 * keys match those of ArticleCommentListCommentModel one for one.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    public class ArticleCommentListCommentDetailsModel
    {
        [JsonProperty("comment_code")]
        public long CommentCode { get; set; }

        [JsonProperty("comment_description")]
        public string CommentDescription { get; set; }

        [JsonProperty("comment_id")]
        public long CommentId { get; set; }

        [JsonProperty("gid")]
        public long? Gid { get; set; }
    }
}
