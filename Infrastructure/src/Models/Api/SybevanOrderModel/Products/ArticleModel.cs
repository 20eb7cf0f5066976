/*
 * Maps one product article as read from JSON: codes, several descriptions, four group IDs, an
 * image string, default and hot flags, price, size, VAT and an invalid time window. Comments and
 * toppings are untyped object arrays, so Newtonsoft.Json leaves their elements as JSON token
 * objects for other code to interpret. Typed comment and topping lists per article come
 * separately, through DataArticleCommentModel and DataArticleToppingModel.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    public class ArticleModel
    {
        [JsonProperty("article_group")]
        public long ArticleGroup { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("comments")]
        public object[] Comments { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("description_cn")]
        public string DescriptionCn { get; set; }

        [JsonProperty("description_en")]
        public string DescriptionEn { get; set; }

        [JsonProperty("i_desc_cn")]
        public string IDescCn { get; set; }

        [JsonProperty("i_desc_en")]
        public string IDescEn { get; set; }

        /// <summary>
        /// Id is an int here, while DataArticleCommentModel and DataArticleToppingModel hold
        /// article IDs as long, so matching them means widening this value.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("group_a_id")]
        public int GroupAId { get; set; }

        [JsonProperty("group_b_id")]
        public int GroupBId { get; set; }

        [JsonProperty("group_c_id")]
        public int GroupCId { get; set; }

        [JsonProperty("group_d_id")]
        public int GroupDId { get; set; }

        [JsonProperty("image_str")]
        public string ImageStr { get; set; }

        [JsonProperty("is_default")]
        public bool IsDefault { get; set; }

        [JsonProperty("is_hot")]
        public bool IsHot { get; set; }

        [JsonProperty("price")]
        public decimal Price { get; set; }

        [JsonProperty("size")]
        public int Size { get; set; }

        [JsonProperty("toppings")]
        public object[] Toppings { get; set; }

        [JsonProperty("vat")]
        public decimal Vat { get; set; }

        /// <summary>
        /// Both bounds are whole numbers read into long. ArticleToppingListToppingModel, by
        /// contrast, keeps its invalid_from and invalid_to as strings.
        /// </summary>
        [JsonProperty("invalid_start")]
        public long InvalidStartSeconds { get; set; }

        [JsonProperty("invalid_end")]
        public long InvalidEndSeconds { get; set; }
    }
}
