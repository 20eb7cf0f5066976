/*
 * One gift card catalog entry read from camelCase JSON: id, description, image, value limits and
 * costs, currency, expiration fields, legal text, shipping options, occasion and default note.
 */
using Newtonsoft.Json;
using System;

namespace Infrastructure.Models.Api.Responses
{
    public class GiftCardCatalogResponseModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// ImageUrl is typed as Uri here, unlike the string ImageUrl in GiftCardResponseModel.
        /// </summary>
        [JsonProperty("imageUrl")]
        public Uri ImageUrl { get; set; }

        [JsonProperty("valueType")]
        public string ValueType { get; set; }

        /// <summary>
        /// MinValue, MaxValue, FaceValue and RetailCost are ints, so they hold whole numbers only.
        /// </summary>
        [JsonProperty("minValue")]
        public int MinValue { get; set; }

        [JsonProperty("maxValue")]
        public int MaxValue { get; set; }

        [JsonProperty("faceValue")]
        public int FaceValue { get; set; }

        [JsonProperty("retailCost")]
        public int RetailCost { get; set; }

        [JsonProperty("currencyCode")]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// ExpirationTerm is a long, and ExpirationTermUom is a separate string.
        /// </summary>
        [JsonProperty("expirationTerm")]
        public long ExpirationTerm { get; set; }

        [JsonProperty("expirationTermUOM")]
        public string ExpirationTermUom { get; set; }

        [JsonProperty("disclaimer")]
        public string Disclaimer { get; set; }

        [JsonProperty("terms")]
        public string Terms { get; set; }

        [JsonProperty("shippable")]
        public bool Shippable { get; set; }

        /// <summary>
        /// ShippingFee is a long, while the value and cost fields above are ints.
        /// </summary>
        [JsonProperty("shippingFee")]
        public long ShippingFee { get; set; }

        [JsonProperty("occasion")]
        public string Occasion { get; set; }

        [JsonProperty("defaultDeliveryNote")]
        public string DefaultDeliveryNote { get; set; }
    }
}
