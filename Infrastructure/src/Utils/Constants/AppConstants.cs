/*
 * Shared literal values grouped by concern: number and date formats, cache keys, timings, map
 * defaults, input masks, navigation and resource keys, validation texts and message names. No
 * logic runs here, and other code only reads these values. Each string key must match exactly
 * between the code that writes a cache entry, navigation parameter or message and the code that
 * reads it.
 */
using Xamarin.Forms.Maps;

namespace Infrastructure.Utils.Constants
{
    public static class AppConstants
    {
        public static class NumberConstants
        {
            /// <summary>
            /// Groups thousands and always shows two decimals, so 1234.5 becomes "1,234.50" under a
            /// culture that uses comma grouping.
            /// </summary>
            public const string PriceFormat = "#,0.00";
            public const int NearbyStoreOnMapTakeCount = 5;
        }


       public static class CacheConstants
       {
            /// <summary>
            /// Each key names one cached entry. Two features that share a key read and overwrite
            /// the same entry.
            /// </summary>
            public const string ProfileCacheKey = "ProfileCacheKey";
            public const string CreditCardsKey = "CreditCardsKey";
            public const string GiftCardsKey = "GiftCardsKey";
            public const string TransactionHistoryKey = "TransactionHistoryKey";
            public const string FavouriteStoresKey = "FavouriteStoresKey";
            public const string FavouriteProductsKey = "FavouriteProductsKey";
            public const string SeenMessagesIdsKey = "SeenMessagesIdsKey";
            public static string SeenOffersKey = "SeenOffersKey";
            public static string IsDevModeKey = "IsDevModeKey";
            public static string IsGuestKey = "IsGuestKey";
            public static string OrdersHistoryKey = "OrdersHistoryKey";
        }

        public static class DateTimeConstants
        {
            /// <summary>
            /// Gives a two-digit day, the full month name and a four-digit year, joined by hyphens.
            /// </summary>
            public const string FullDateTimeFormat = "dd-MMMM-yyyy";
            /// <summary>
            /// 24-hour clock: a quarter past two in the afternoon shows as "14:15".
            /// </summary>
            public const string TwentyFourHoursTimeFormat = "HH:mm";
            /// <summary>
            /// 12-hour clock with an AM/PM designator: the same time shows as "2:15 PM".
            /// </summary>
            public const string TwelveHoursTimeFormat = "h:mm tt";
            /// <summary>
            /// Mixes TimeSpan values with bare numbers, so each caller must read the type to know
            /// which form it gets.
            /// </summary>
            public static System.TimeSpan DefaultSearchDelayTime = System.TimeSpan.FromSeconds(0.7);
            public static System.TimeSpan RequestLocationTime = System.TimeSpan.FromSeconds(5);
            public static System.TimeSpan ToastDurationTime = System.TimeSpan.FromSeconds(3);
            public static double CheckOrderStatusDelayTime = 5000;
            public static double CheckSoldOutStatus = 5000;
            public static double CheckOrderPickUptimeStatusDelay = 30000;
            /// <summary>
            /// Kept as uint to match the length parameter of Xamarin.Forms animations such as
            /// ColorTo.
            /// </summary>
            public static uint RotateAnimationTime = 250;
            public static uint ScaleAnimationTime = 50;
            /// <summary>
            /// Pickup slots advance in 30-minute steps, for example 10:00, 10:30 and 11:00.
            /// </summary>
            public const int PickupTimeStepInMinutes = 30;
            public const int PickupTimeBeforeClosing = 30;
        }

       public static class LocationConstants
       {
           /// <summary>
           /// A Xamarin.Forms.Maps position takes latitude first, then longitude.
           /// </summary>
           public static Position DefaultMapPosition = new Position(23.241332, -39.988467);
           public static int DefaultMapRadius = 10000;
           public static int UserLocationMapRadius = 10;
           public static int StoreMapRadius = 1;
           public static int SearchMapRadius = 35;
           public static double СoefficientOfZoomOnMap = 1.8;
           public static double SelectedStoreRadius = 1;
       }

       public static class MaskConstants
       {
           /// <summary>
           /// Each X marks one input character. The phone mask holds ten, which matches
           /// MinimumPhoneNumberLength.
           /// </summary>
           public static string PhoneMask = "(XXX) XXX-XXXX";
           /// <summary>
           /// Sixteen characters in four groups of four.
           /// </summary>
           public static string CardNumberMask = "XXXX XXXX XXXX XXXX";
           public static string CardPinMask = "XXXX";
           public static string ZipCode = "XXXXX";
           /// <summary>
           /// Two characters, a slash, then two more.
           /// </summary>
           public static string CardDateMask = "XX/XX";
       }

       /// <summary>
       /// Navigation parameter keys; they equal what the callers send.
       /// </summary>
       public static class NavigationParameterConstants
       {
           public const string IsEdit = "isEdit";
           public const string BagItemViewModel = "BagItemViewModel";
           public const string StoreViewModel = "StoreViewModel";
           public const string ProductViewModel = "ProductViewModel";
       }

       /// <summary>
       /// Keys of colours in the application's resources.
       /// </summary>
       public static class ColorsConstants
       {
           public const string PrimaryColor = "PrimaryColor";
       }

       public static class MediaConstants
       {
           public static int CompressionQuality = 75;
           public static int IosDelay = 500;
       }

       public static class ValidationConstants
       {
           /// <summary>
           /// Fixed marker strings, separate from any localized text shown to the user.
           /// </summary>
           public const string ErrorMessage = "Error";
           public const string EmptyErrorMessage = "Empty";
           public const int MinimumPhoneNumberLength = 10;
       }

       public static class MessagingCenterConstants
       {
           /// <summary>
           /// Message names for Xamarin.Forms MessagingCenter. A subscriber receives a message only
           /// when it uses the same name as the sender.
           /// </summary>
           public static string ProfileInformationUpdated = "ProfileInformationUpdated";
           public static string GiftCardsUpdated = "GiftCardsUpdated";
           public static string CreditCardsUpdated = "CreditCardsUpdated";
           public static string SelectedCreditCardChanged = "SelectedCreditCardChanged";
           public static string FavouriteStoreUpdated = "FavouriteStoreUpdated";
           public static string FavouriteProductUpdated = "FavouriteProductUpdated";
           public static string GiftCardPurchased = "GiftCardPurchased";
           public static string ShowMembershipQrCode = "ShowMembershipQrCode";
       }
    }
}
