/*
 * Root of the product payload: group_list leads through ProductionModel to articles, topping_list
 * and comment_list lead to their nested groups, and the article comment and topping lists are read
 * alongside. No list is initialized, so each is null when its key is absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    #region Class: ProductsDataModel

    public class ProductsDataModel
    {
        #region Properties

        [JsonProperty("article_comment_list")]
        public List<DataArticleCommentModel> ArticleComments { get; set; }

        [JsonProperty("article_topping_list")]
        public List<DataArticleToppingModel> ArticleToppings { get; set; }

        [JsonProperty("comment_list")]
        public List<DataCommentModel> Comments { get; set; }

        [JsonProperty("group_list")]
        public List<GroupModel> Groups { get; set; }

        [JsonProperty("topping_list")]
        public List<DataToppingModel> Toppings { get; set; }
        #endregion
    }

    #endregion
}
