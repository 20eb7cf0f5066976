/*
 * Groups comments under one group description. CommentList holds the entries and stays null when
 * the comment_list key is missing.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    public class ArticleCommentListArticleCommentModel
    {
        [JsonProperty("comment_group_description")]
        public string CommentGroupDescription { get; set; }

        [JsonProperty("comment_list")]
        public List<ArticleCommentListCommentModel> CommentList { get; set; }
    }
}
