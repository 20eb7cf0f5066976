/*
 * A set of articles under one article group number, with two description strings, nested inside
 * the interaction_article_list of ProductionModel.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    #region Class: InteractionArticleModel

    public class InteractionArticleModel
    {
        #region Propiedades

        [JsonProperty("article_group")]
        public long ArticleGroup { get; set; }

        [JsonProperty("article_list")]
        public List<ArticleModel> Articles { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Both descriptions are plain strings and either may be null when its key is missing.
        /// </summary>
        [JsonProperty("description_cn")]
        public string DescriptionCn { get; set; }
        #endregion
    }

    #endregion
}
