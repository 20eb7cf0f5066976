/*
 * Keeps the home screen theme as static properties, each stored in a named preference and mirrored
 * into an app resource. A theme arrives through ApplyTheme, which runs ApplyData for the header
 * values and then ApplyIcons for the per-type icon list. Every value is assigned through a setter,
 * so the resource and the preference change together. Images are stored as the result of
 * GetCachePathForThemeResource on their URLs, colours as the theme's raw strings, and the two
 * visibility flags as booleans. RefreshFromCache later writes the stored preferences back into the
 * resources without needing theme data, so the preferences are the state shared by both paths.
 */
using System;
using Infrastructure.Models.Api.Crm;
using Infrastructure.Utils.Extensions;

namespace Infrastructure.Models.Styles
{
    /// <summary>
    /// Static store for the home screen theme. Each setter first pushes the value into the live app
    /// resource, then stores it in preferences so RefreshFromCache can reapply it later.
    /// </summary>
    public class HomeScreen : StyleBase
    {
        /// <summary>
        /// All members are static. Any attempt to create an instance throws.
        /// </summary>
        public HomeScreen()
        {
            // Throwing here keeps the class from being instantiated even though it derives from
            // StyleBase. The helpers it calls, such as GetPreference and SetColorResource, are
            // reached from static code.
            throw new NotSupportedException("Use only static methods!");
        }

        /// <summary>
        /// Getter reads the cached preference and returns an empty string when nothing is stored.
        /// The setter updates the resource first, then the preference.
        /// </summary>
        public static string TopBackgroundColor
        {
            // For colours, the preference key and the resource key are the same string. For images
            // they differ: the resource key drops the Path suffix, as in
            // HomeScreenTopBackgroundImage versus HomeScreenTopBackgroundImagePath. Renaming a key
            // therefore means checking both uses in the setter as well as the getter.
            get => GetPreference("HomeScreenTopBackgroundColor", "");
            set
            {
                // The value is passed on as given, with no check or conversion in this class, so
                // the preference holds exactly the string the theme supplied.
                SetColorResource("HomeScreenTopBackgroundColor", value);
                SetPreference("HomeScreenTopBackgroundColor", value);
            }
        }

        /// <summary>
        /// Holds what GetCachePathForThemeResource returns for the theme's top background URL, not
        /// the URL itself. An empty string from the getter means nothing has been stored.
        /// </summary>
        public static string TopBackgroundImagePath
        {
            get => GetPreference("HomeScreenTopBackgroundImagePath", "");
            set
            {
                // The two header images pass true to SetImageResource. Every icon passes false.
                SetImageResource("HomeScreenTopBackgroundImage", value, true);
                SetPreference("HomeScreenTopBackgroundImagePath", value);
            }
        }

        /// <summary>
        /// Unlike the string properties, the two flags go through the generic GetPreferenceValue
        /// and SetPreferenceValue pair and through SetResourceValue, so they are stored as bool
        /// rather than as text.
        /// </summary>
        public static bool TopBackgroundVisible
        {
            // When nothing is stored, the default is true, so the top background shows until theme
            // data says otherwise.
            get => GetPreferenceValue<bool>("HomeScreenTopBackgroundVisible", true);
            set
            {
                SetResourceValue("HomeScreenTopBackgroundVisible", value);
                SetPreferenceValue("HomeScreenTopBackgroundVisible", value);
            }
        }

        /// <summary>
        /// Defaults to true, like TopBackgroundVisible. ApplyData also falls back to true when the
        /// theme gives no value, so a missing flag and a missing preference behave the same.
        /// </summary>
        public static bool ThemeHeaderVisible
        {
            get => GetPreferenceValue<bool>("HomeScreenThemeHeaderVisible", true);
            set
            {
                SetResourceValue("HomeScreenThemeHeaderVisible", value);
                SetPreferenceValue("HomeScreenThemeHeaderVisible", value);
            }
        }

        /// <summary>
        /// Filled from the theme's HeaderImage URL, while the top background path comes from
        /// ThemeTopBackground.
        /// </summary>
        public static string TopLogoImagePath
        {
            get => GetPreference("HomeScreenTopLogoImagePath", "");
            set
            {
                SetImageResource("HomeScreenTopLogoImage", value, true);
                SetPreference("HomeScreenTopLogoImagePath", value);
            }
        }

        /// <summary>
        /// Within this class, BannersBackgroundColor, GreetingsColor and BalanceColor are written
        /// only by ApplyData and RefreshFromCache, each from the matching colour field of Data.
        /// </summary>
        public static string BannersBackgroundColor
        {
            get => GetPreference("HomeScreenBannersBackgroundColor", "");
            set
            {
                SetColorResource("HomeScreenBannersBackgroundColor", value);
                SetPreference("HomeScreenBannersBackgroundColor", value);
            }
        }

        public static string GreetingsColor
        {
            get => GetPreference("HomeScreenGreetingsColor", "");
            set
            {
                SetColorResource("HomeScreenGreetingsColor", value);
                SetPreference("HomeScreenGreetingsColor", value);
            }
        }

        public static string BalanceColor
        {
            get => GetPreference("HomeScreenBalanceColor", "");
            set
            {
                SetColorResource("HomeScreenBalanceColor", value);
                SetPreference("HomeScreenBalanceColor", value);
            }
        }

        /// <summary>
        /// The offers, rewards, account and messages icons each have a path plus a background
        /// colour and a foreground colour. ApplyIcons fills all three from a single icon entry.
        /// </summary>
        public static string IconOffersPath
        {
            get => GetPreference("HomeScreenIconOffersPath", "");
            set
            {
                SetImageResource("HomeScreenIconOffers", value, false);
                SetPreference("HomeScreenIconOffersPath", value);
            }
        }

        public static string IconOffersBackgroundColor
        {
            get => GetPreference("HomeScreenIconOffersBackgroundColor", "");
            set
            {
                SetColorResource("HomeScreenIconOffersBackgroundColor", value);
                SetPreference("HomeScreenIconOffersBackgroundColor", value);
            }
        }

        public static string IconOffersForegroundColor
        {
            get => GetPreference("HomeScreenIconOffersForegroundColor", "");
            set
            {
                SetColorResource("HomeScreenIconOffersForegroundColor", value);
                SetPreference("HomeScreenIconOffersForegroundColor", value);
            }
        }

        public static string IconRewardsPath
        {
            get => GetPreference("HomeScreenIconRewardsPath", "");
            set
            {
                SetImageResource("HomeScreenIconRewards", value, false);
                SetPreference("HomeScreenIconRewardsPath", value);
            }
        }

        public static string IconRewardsBackgroundColor
        {
            get => GetPreference("HomeScreenIconRewardsBackgroundColor", "");
            set
            {
                SetColorResource("HomeScreenIconRewardsBackgroundColor", value);
                SetPreference("HomeScreenIconRewardsBackgroundColor", value);
            }
        }

        public static string IconRewardsForegroundColor
        {
            get => GetPreference("HomeScreenIconRewardsForegroundColor", "");
            set
            {
                SetColorResource("HomeScreenIconRewardsForegroundColor", value);
                SetPreference("HomeScreenIconRewardsForegroundColor", value);
            }
        }

        public static string IconAccountPath
        {
            get => GetPreference("HomeScreenIconAccountPath", "");
            set
            {
                SetImageResource("HomeScreenIconAccount", value, false);
                SetPreference("HomeScreenIconAccountPath", value);
            }
        }

        public static string IconAccountBackgroundColor
        {
            get => GetPreference("HomeScreenIconAccountBackgroundColor", "");
            set
            {
                SetColorResource("HomeScreenIconAccountBackgroundColor", value);
                SetPreference("HomeScreenIconAccountBackgroundColor", value);
            }
        }

        public static string IconAccountForegroundColor
        {
            get => GetPreference("HomeScreenIconAccountForegroundColor", "");
            set
            {
                SetColorResource("HomeScreenIconAccountForegroundColor", value);
                SetPreference("HomeScreenIconAccountForegroundColor", value);
            }
        }

        public static string IconMessagesPath
        {
            get => GetPreference("HomeScreenIconMessagesPath", "");
            set
            {
                SetImageResource("HomeScreenIconMessages", value, false);
                SetPreference("HomeScreenIconMessagesPath", value);
            }
        }

        public static string IconMessagesBackgroundColor
        {
            get => GetPreference("HomeScreenIconMessagesBackgroundColor", "");
            set
            {
                SetColorResource("HomeScreenIconMessagesBackgroundColor", value);
                SetPreference("HomeScreenIconMessagesBackgroundColor", value);
            }
        }

        public static string IconMessagesForegroundColor
        {
            get => GetPreference("HomeScreenIconMessagesForegroundColor", "");
            set
            {
                SetColorResource("HomeScreenIconMessagesForegroundColor", value);
                SetPreference("HomeScreenIconMessagesForegroundColor", value);
            }
        }

        /// <summary>
        /// The progress, settings, gift, order, scan and home icons have only a path property, with
        /// no colour pair to store.
        /// </summary>
        public static string IconProgressPath
        {
            get => GetPreference("HomeScreenIconProgressPath", "");
            set
            {
                SetImageResource("HomeScreenIconProgress", value, false);
                SetPreference("HomeScreenIconProgressPath", value);
            }
        }

        public static string IconSettingsPath
        {
            get => GetPreference("HomeScreenIconSettingsPath", "");
            set
            {
                SetImageResource("HomeScreenIconSettings", value, false);
                SetPreference("HomeScreenIconSettingsPath", value);
            }
        }

        public static string IconGiftPath
        {
            get => GetPreference("HomeScreenIconGiftPath", "");
            set
            {
                SetImageResource("HomeScreenIconGift", value, false);
                SetPreference("HomeScreenIconGiftPath", value);
            }
        }

        public static string IconOrderPath
        {
            get => GetPreference("HomeScreenIconOrderPath", "");
            set
            {
                SetImageResource("HomeScreenIconOrder", value, false);
                SetPreference("HomeScreenIconOrderPath", value);
            }
        }

        public static string IconScanPath
        {
            get => GetPreference("HomeScreenIconScanPath", "");
            set
            {
                SetImageResource("HomeScreenIconScan", value, false);
                SetPreference("HomeScreenIconScanPath", value);
            }
        }

        public static string IconHomePath
        {
            get => GetPreference("HomeScreenIconHomePath", "");
            set
            {
                SetImageResource("HomeScreenIconHome", value, false);
                SetPreference("HomeScreenIconHomePath", value);
            }
        }

        /// <summary>
        /// Reassigns each cached value to itself so the setters push it back into the app
        /// resources, for example after a restart. Empty paths and colours are skipped so the
        /// resources keep their current values.
        /// </summary>
        public static void RefreshFromCache()
        {
            // Each line calls the getter twice, once for the check and once for the value, then
            // lets the setter write the same string back. Example: with #112233 stored under
            // HomeScreenTopBackgroundColor, SetColorResource receives #112233 again and the
            // preference is rewritten unchanged. With nothing stored, the getter returns an empty
            // string and the line does nothing.
            if (!string.IsNullOrEmpty(TopBackgroundColor)) TopBackgroundColor = TopBackgroundColor;
            // The replay order here differs from ApplyTheme: icon paths come first, then the two
            // header image paths, then the remaining colours.
            if (!string.IsNullOrEmpty(IconRewardsPath)) IconRewardsPath = IconRewardsPath;
            if (!string.IsNullOrEmpty(IconAccountPath)) IconAccountPath = IconAccountPath;
            if (!string.IsNullOrEmpty(IconMessagesPath)) IconMessagesPath = IconMessagesPath;
            if (!string.IsNullOrEmpty(IconProgressPath)) IconProgressPath = IconProgressPath;
            if (!string.IsNullOrEmpty(IconSettingsPath)) IconSettingsPath = IconSettingsPath;
            if (!string.IsNullOrEmpty(IconGiftPath)) IconGiftPath = IconGiftPath;
            if (!string.IsNullOrEmpty(IconOrderPath)) IconOrderPath = IconOrderPath;
            if (!string.IsNullOrEmpty(IconScanPath)) IconScanPath = IconScanPath;
            if (!string.IsNullOrEmpty(IconHomePath)) IconHomePath = IconHomePath;
            if (!string.IsNullOrEmpty(IconOffersPath)) IconOffersPath = IconOffersPath;
            if (!string.IsNullOrEmpty(TopBackgroundImagePath)) TopBackgroundImagePath = TopBackgroundImagePath;
            if (!string.IsNullOrEmpty(TopLogoImagePath)) TopLogoImagePath = TopLogoImagePath;
            if (!string.IsNullOrEmpty(BannersBackgroundColor)) BannersBackgroundColor = BannersBackgroundColor;
            if (!string.IsNullOrEmpty(GreetingsColor)) GreetingsColor = GreetingsColor;
            if (!string.IsNullOrEmpty(BalanceColor)) BalanceColor = BalanceColor;
            if (!string.IsNullOrEmpty(IconOffersBackgroundColor)) IconOffersBackgroundColor = IconOffersBackgroundColor;
            if (!string.IsNullOrEmpty(IconOffersForegroundColor)) IconOffersForegroundColor = IconOffersForegroundColor;
            if (!string.IsNullOrEmpty(IconRewardsBackgroundColor)) IconRewardsBackgroundColor = IconRewardsBackgroundColor;
            if (!string.IsNullOrEmpty(IconRewardsForegroundColor)) IconRewardsForegroundColor = IconRewardsForegroundColor;
            if (!string.IsNullOrEmpty(IconAccountBackgroundColor)) IconAccountBackgroundColor = IconAccountBackgroundColor;
            if (!string.IsNullOrEmpty(IconAccountForegroundColor)) IconAccountForegroundColor = IconAccountForegroundColor;
            if (!string.IsNullOrEmpty(IconMessagesBackgroundColor)) IconMessagesBackgroundColor = IconMessagesBackgroundColor;
            if (!string.IsNullOrEmpty(IconMessagesForegroundColor)) IconMessagesForegroundColor = IconMessagesForegroundColor;
            // Booleans have no empty state and default to true, so they are always reapplied.
            TopBackgroundVisible = TopBackgroundVisible;
            ThemeHeaderVisible = ThemeHeaderVisible;
        }

        /// <summary>
        /// Order matters: header data is applied first, then icons. Icon colours and paths from the
        /// theme's icon list are set last.
        /// </summary>
        public static void ApplyTheme(Data data)
        {
            // ApplyData runs even when data is null and assigns null to the header colours and
            // paths and true to both flags. ApplyIcons then returns at once, so ApplyTheme(null)
            // resets the header values but leaves every icon value as it was.
            ApplyData(data);
            ApplyIcons(data);
        }

        /// <summary>
        /// When data is null or a field is missing, colours and paths are set to null and both
        /// visibility flags fall back to true. A new theme therefore clears earlier values instead
        /// of keeping them.
        /// </summary>
        private static void ApplyData(Data data)
        {
            // Example: for a theme with BackgroundColor set and ThemeTopBackground null,
            // TopBackgroundColor gets that colour and the TopBackgroundImagePath setter receives
            // null. The null-conditional chain stops at ThemeTopBackground, so
            // GetCachePathForThemeResource is never called.
            TopBackgroundColor = data?.BackgroundColor;
            TopBackgroundImagePath = data?.ThemeTopBackground?.Url?.GetCachePathForThemeResource();
            // The ?? true only covers a null result from the chain, so an explicit false from the
            // theme passes through to the setter.
            TopBackgroundVisible = data?.IsThemeTopBackgroundVisible ?? true;
            ThemeHeaderVisible = data?.IsThemeHeaderVisible ?? true;
            // Like the top background, the logo path is the result of
            // GetCachePathForThemeResource, not the raw URL.
            TopLogoImagePath = data?.HeaderImage?.Url?.GetCachePathForThemeResource();
            BannersBackgroundColor = data?.BannerBackgroundColor;
            GreetingsColor = data?.GreetingTextColor;
            BalanceColor = data?.BalanceTextColor;
        }

        /// <summary>
        /// ApplyTheme calls this after ApplyData. It only touches icon properties, so the header
        /// values set just before are not changed here.
        /// </summary>
        private static void ApplyIcons(Data data)
        {
            // With no icon list, the icon values already stored are left unchanged.
            if (data?.Icons == null) return;

            // Entries are applied in list order through the setters, so each matched icon writes
            // its resource and preference at once rather than after the loop.
            foreach (var icon in data.Icons)
            {
                // An icon without a media URL is skipped entirely, so its colours are not updated
                // either.
                if (icon.Media?.Url == null) continue;
                // Types not listed here are ignored. If the list holds two icons of the same type,
                // the later one wins.
                switch (icon.IconData.Type)
                {
                    // For these four types, the icon's BackgroundColor and ForegroundColor are
                    // passed on as they are. An entry with a media URL but no colours still runs
                    // both colour setters with its own possibly null values.
                    case ImageType.MessageIcon:
                        // The stored path uses the same GetCachePathForThemeResource conversion as
                        // ApplyData's header images, so RefreshFromCache later replays these paths
                        // rather than URLs.
                        IconMessagesPath = icon.Media.Url.GetCachePathForThemeResource();
                        IconMessagesBackgroundColor = icon.BackgroundColor;
                        IconMessagesForegroundColor = icon.ForegroundColor;
                        break;
                    case ImageType.OfferIcon:
                        IconOffersPath = icon.Media.Url.GetCachePathForThemeResource();
                        IconOffersBackgroundColor = icon.BackgroundColor;
                        IconOffersForegroundColor = icon.ForegroundColor;
                        break;
                    case ImageType.RewardIcon:
                        IconRewardsPath = icon.Media.Url.GetCachePathForThemeResource();
                        IconRewardsBackgroundColor = icon.BackgroundColor;
                        IconRewardsForegroundColor = icon.ForegroundColor;
                        break;
                    case ImageType.AccountIcon:
                        IconAccountPath = icon.Media.Url.GetCachePathForThemeResource();
                        IconAccountBackgroundColor = icon.BackgroundColor;
                        IconAccountForegroundColor = icon.ForegroundColor;
                        break;
                    // Only the first four icon types carry background and foreground colours. The
                    // rest set only a path.
                    case ImageType.HomeIcon:
                        IconHomePath = icon.Media.Url.GetCachePathForThemeResource();
                        break;
                    case ImageType.ScanIcon:
                        IconScanPath = icon.Media.Url.GetCachePathForThemeResource();
                        break;
                    case ImageType.OrderIcon:
                        IconOrderPath = icon.Media.Url.GetCachePathForThemeResource();
                        break;
                    case ImageType.GiftIcon:
                        IconGiftPath = icon.Media.Url.GetCachePathForThemeResource();
                        break;
                    case ImageType.SettingIcon:
                        IconSettingsPath = icon.Media.Url.GetCachePathForThemeResource();
                        break;
                    case ImageType.ProgressIcon:
                        IconProgressPath = icon.Media.Url.GetCachePathForThemeResource();
                        break;
                }
            }
        }
    }
}
