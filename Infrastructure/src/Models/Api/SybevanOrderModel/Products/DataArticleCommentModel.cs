/*
 * Links an article ID and gid to the comment groups for that article, and each group holds its own
 * list of comment entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    public class DataArticleCommentModel
    {
        [JsonProperty("article_comment_list")]
        public List<ArticleCommentListArticleCommentModel> ArticleCommentList { get; set; }

        [JsonProperty("article_id")]
        public long ArticleId { get; set; }

        [JsonProperty("gid")]
        public long Gid { get; set; }
    }
}
