/*
 * One comment on an order line, an id and a description, used in ArticleRequestModel.Comments.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class CommentRequestModel
    {
        [JsonProperty("comment_id")]
        public long CommentId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
