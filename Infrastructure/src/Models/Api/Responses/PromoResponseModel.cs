/*
 * Top-level promotion as the API returns it, holding its actions and groups alongside code,
 * description, limits, minimum amount, validity dates and image link.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.Responses
{
    public class PromoResponseModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Actions and Groups are not initialized, so they are null when the JSON lacks those keys.
        /// </summary>
        [JsonProperty("actions")]
        public List<PromoActionResponseModel> Actions { get; set; }

        [JsonProperty("activationMode")]
        public int? ActivationMode { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Start and end times are nullable ints, separate from the DateTime validity range read
        /// from validFrom and validTo.
        /// </summary>
        [JsonProperty("endTime")]
        public int? EndTime { get; set; }

        [JsonProperty("groups")]
        public List<PromoGroupResponseModel> Groups { get; set; }

        [JsonProperty("maxPromotionAmount")]
        public int? MaxPromotionAmount { get; set; }

        [JsonProperty("maxPromotions")]
        public int? MaxPromotions { get; set; }

        [JsonProperty("startTime")]
        public int? StartTime { get; set; }

        /// <summary>
        /// MinTransactionAmount is a decimal while MaxPromotionAmount is an int.
        /// </summary>
        [JsonProperty("minTransactionAmount")]
        public decimal? MinTransactionAmount { get; set; }

        [JsonProperty("validFrom")]
        public DateTime? ValidFrom { get; set; }

        [JsonProperty("validTo")]
        public DateTime? ValidTo { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }
    }
}
