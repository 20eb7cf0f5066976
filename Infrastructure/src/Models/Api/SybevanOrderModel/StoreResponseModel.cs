/*
 * Maps one shop as read from JSON: its location, contact details, opening days, distance, open
 * flags, region and two price level IDs, plus today's real open and close times and a time
 * difference. The property PriceLevelId reads the ol_priceLevel_id key, while the kiosk level has
 * its own property.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class StoreResponseModel
    {
        [JsonProperty("shop_id")]
        public long ShopId { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("dayList")]
        public List<WorkDayModel> WorkDays { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("distance")]
        public double Distance { get; set; }

        /// <summary>
        /// Both open flags are ints rather than bools, so callers compare them against numbers.
        /// This code gives no meaning to any particular value.
        /// </summary>
        [JsonProperty("is_day_open")]
        public int IsDayOpen { get; set; }

        [JsonProperty("is_open")]
        public int IsOpen { get; set; }

        [JsonProperty("kiosk_priceLevel_id")]
        public long KioskPriceLevelId { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("ol_priceLevel_id")]
        public long PriceLevelId { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("region_id")]
        public long RegionId { get; set; }

        [JsonProperty("zip_code")]
        public string ZipCode { get; set; }

        /// <summary>
        /// These times are nullable, so a missing or null key leaves them null instead of
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("todayRealClose")]
        public DateTime? TodayRealClose { get; set; }

        [JsonProperty("todayRealOpen")]
        public DateTime? TodayRealOpen { get; set; }

        /// <summary>
        /// Because this is nullable, a missing key gives null, which stays distinct from an
        /// explicit zero difference.
        /// </summary>
        [JsonProperty("time_difference")]
        public int? TimeDifference { get; set; }
    }
}
