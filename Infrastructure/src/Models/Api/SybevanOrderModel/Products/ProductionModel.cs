/*
 * Holds a group's products: plain articles under article_list and article sets under
 * interaction_article_list; either list is null when its key is absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    #region Class: ProductionModel

    public class ProductionModel
    {
        #region Properties

        [JsonProperty("article_list")]
        public List<ArticleModel> Articles { get; set; }

        [JsonProperty("interaction_article_list")]
        public List<InteractionArticleModel> InteractionArticles { get; set; }
        #endregion
    }

    #endregion
}
