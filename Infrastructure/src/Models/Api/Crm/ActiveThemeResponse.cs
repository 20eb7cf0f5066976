/*
 * Json.NET shape of the active theme reply: an isSuccess flag with messages, and a data object
 * carrying colors, visibility flags, a header image, a top background and lists of banners and
 * icons. Banners, icons and both images share the Media id/url pair. Colors arrive as plain
 * strings and nothing here checks or converts them.
 */
using Infrastructure.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.Crm
{
    /// <summary>
    /// Top-level envelope; IsSuccess and the two messages sit beside the theme payload rather than
    /// inside it.
    /// </summary>
    public class ActiveThemeResponse
    {
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("internalMessage")]
        public string InternalMessage { get; set; }
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }
        [JsonProperty("data")]
        public Data Data { get; set; }
    }

    /// <summary>
    /// One banner: name, position number, a redirect URL string and its image as Media.
    /// </summary>
    public class Banner
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("positionNumber")]
        public int PositionNumber { get; set; }
        [JsonProperty("redirectUrl")]
        public string RedirectUrl { get; set; }
        [JsonProperty("media")]
        public Media Media { get; set; }
    }

    /// <summary>
    /// The theme itself; both bool flags default to false if missing from the JSON, and Banners or
    /// Icons stay null when absent rather than empty.
    /// </summary>
    public class Data
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("backgroundColor")]
        public string BackgroundColor { get; set; }
        [JsonProperty("bannerBackgroundColor")]
        public string BannerBackgroundColor { get; set; }
        [JsonProperty("isThemeTopBackgroundVisible")]
        public bool IsThemeTopBackgroundVisible { get; set; }
        [JsonProperty("isThemeHeaderVisible")]
        public bool IsThemeHeaderVisible { get; set; }
        [JsonProperty("greetingTextColor")]
        public string GreetingTextColor { get; set; }
        [JsonProperty("balanceTextColor")]
        public string BalanceTextColor { get; set; }
        [JsonProperty("buttonColor")]
        public string ButtonColor { get; set; }
        [JsonProperty("isActive")]
        public bool IsActive { get; set; }
        [JsonProperty("tenantId")]
        public int TenantId { get; set; }
        [JsonProperty("headerImage")]
        public Media HeaderImage { get; set; }
        [JsonProperty("themeTopBackground")]
        public Media ThemeTopBackground { get; set; }
        [JsonProperty("banners")]
        public List<Banner> Banners { get; set; }
        [JsonProperty("icons")]
        public List<Icon> Icons { get; set; }
    }

    /// <summary>
    /// One icon with its own background and foreground color strings, an image as Media, and
    /// name/type details read from the JSON key icon.
    /// </summary>
    public class Icon
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("positionNumber")]
        public int PositionNumber { get; set; }
        [JsonProperty("backgroundColor")]
        public string BackgroundColor { get; set; }
        [JsonProperty("foregroundColor")]
        public string ForegroundColor { get; set; }
        [JsonProperty("media")]
        public Media Media { get; set; }
        [JsonProperty("icon")]
        public IconData IconData { get; set; }
    }

    public class IconData
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// Read into the ImageType enum by Json.NET's default enum handling, so an unknown value
        /// fails deserialization.
        /// </summary>
        [JsonProperty("type")]
        public ImageType Type { get; set; }
    }

    /// <summary>
    /// Shared id/url pair used by banners, icons, the header image and the top background.
    /// </summary>
    public class Media
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
    }

    public class ThemeTopBackground
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
