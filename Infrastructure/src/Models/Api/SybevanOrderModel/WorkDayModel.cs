/*
 * Holds one day's opening hours: the date is parsed into a DateTimeOffset, while the open and
 * close times stay as strings.
 */
using Newtonsoft.Json;
using System;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class WorkDayModel
    {
        [JsonProperty("close")]
        public string Close { get; set; }

        [JsonProperty("date")]
        public DateTimeOffset Date { get; set; }

        [JsonProperty("open")]
        public string Open { get; set; }
    }
}
