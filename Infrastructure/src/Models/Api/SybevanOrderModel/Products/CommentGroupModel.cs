/*
 * Holds one comment group with its ID, its description and its comments, each stored as an
 * ArticleCommentListCommentModel. Unlike ArticleCommentListArticleCommentModel, it also carries a
 * group ID.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    public class CommentGroupModel
    {
        [JsonProperty("comment_group_description")]
        public string CommentGroupDescription { get; set; }

        [JsonProperty("comment_group_id")]
        public long CommentGroupId { get; set; }

        [JsonProperty("comment_list")]
        public List<ArticleCommentListCommentModel> Comments { get; set; }
    }
}
