/*
 * Maps one past order as read from JSON: IDs, shop, status, money totals, card number, articles,
 * toppings, times and payments. Status is read into OrderStatusEnum. The money fields are decimal
 * while each PaymentDto amount is a double, and Discounts is a single string rather than a list.
 */
using Infrastructure.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class TransactionHistoryResponseModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("transactionNumber")]
        public string TransactionNumber { get; set; }

        [JsonProperty("shopCode")]
        public long ShopCode { get; set; }

        [JsonProperty("shopDescription")]
        public string ShopDescription { get; set; }

        [JsonProperty("status")]
        public OrderStatusEnum Status { get; set; }

        [JsonProperty("total")]
        public decimal Total { get; set; }

        [JsonProperty("tip")]
        public decimal Tip { get; set; }

        [JsonProperty("tax")]
        public decimal Tax { get; set; }

        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        /// <summary>
        /// These use the top-level ArticleModel with its nested discount, topping and comment
        /// lists, not the Products.ArticleModel shape.
        /// </summary>
        [JsonProperty("articles")]
        public List<ArticleModel> Articles { get; set; }

        [JsonProperty("toppings")]
        public List<ToppingDto> Toppings { get; set; }

        /// <summary>
        /// Created and PickupTime stay strings, and nothing here parses them.
        /// </summary>
        [JsonProperty("created")]
        public string Created { get; set; }

        [JsonProperty("pickupTime")]
        public string PickupTime { get; set; }

        [JsonProperty("payments")]
        public List<PaymentDto> Payments { get; set; }

        [JsonProperty("discounts")]
        public string Discounts { get; set; }
    }
}
