/*
 * String helpers for input cleanup and validation (digits, passwords, e-mail, login) and for
 * display formatting (title case, placeholders, HTML entities, URL prefix). They also detect a
 * card brand from the number's prefix, turn a dollar amount into a whole number, and turn base64
 * into an image. Others parse an order status and build a cache path for downloaded theme images.
 * Within the class, ToCreditCardType calls OnlyNumbers and IsValidLogin calls ValidateEmail; the
 * rest stand alone.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using I18NPortable;
using Infrastructure.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Infrastructure.Utils.Extensions
{
    public static class StringExtensions
    {
        private const string EmailPattern = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";

        public static string OnlyNumbers(this string value)
        {
            // Null gives an empty string; char.IsDigit also accepts non-ASCII decimal digits, such
            // as Arabic-Indic ones.
            return new string((value ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Every form asks for at least 8 characters ("password_requirments"); isLogin does not
        /// change the rule.
        /// </summary>
        public static bool ValidatePassword(this string password, bool isLogin = false)
        {
            return !string.IsNullOrEmpty(password) && password.Length >= 8;
        }

        public static bool ValidateEmail(this string email)
        {
            return email != null && Regex.IsMatch(email, EmailPattern);
        }

        /// <summary>
        /// A login is an e-mail or exactly ten digits, as on the sign-in page.
        /// </summary>
        public static bool IsValidLogin(this string login)
        {
            // Exactly ten digits with no separators: "5551234567" passes, "555-123-4567" does not.
            return login.ValidateEmail() || (login != null && Regex.IsMatch(login, @"^\d{10}$"));
        }

        public static string ToEmail(this string value)
        {
            // Only trims; case and format are left as typed.
            return value?.Trim();
        }

        public static string ReplaceHtmlSymbols(this string value)
        {
            return WebUtility.HtmlDecode(value);
        }

        public static string ToTitleCase(this string value)
        {
            // Lowered first because ToTitleCase leaves all-capital words unchanged: "JOHN SMITH"
            // gives "John Smith".
            return value == null ? null : CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
        }

        public static string AddHttpPrefix(this string url)
        {
            if (string.IsNullOrEmpty(url) || url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return url;
            }

            return "http://" + url;
        }

        public static string SetPlaceholder(this string value)
        {
            // Null or empty shows the translated text under the n_a key.
            return string.IsNullOrEmpty(value) ? I18N.Current["n_a"] : value;
        }

        /// <summary>
        /// Brand by the card number's leading digits.
        /// </summary>
        public static CreditCardType ToCreditCardType(this string cardNumber)
        {
            // Separators are stripped first, so spaced and dashed numbers match alike; a null
            // number becomes empty and ends as NotRecognized.
            var number = cardNumber.OnlyNumbers();
            if (Regex.IsMatch(number, "^4"))
            {
                return CreditCardType.Visa;
            }

            // Numbers opening with 51–55 or 22–27 are MasterCard, so "2221..." is MasterCard.
            if (Regex.IsMatch(number, "^(5[1-5]|2[2-7])"))
            {
                return CreditCardType.MasterCard;
            }

            if (Regex.IsMatch(number, "^3[47]"))
            {
                return CreditCardType.Amex;
            }

            if (Regex.IsMatch(number, "^(6011|65|64[4-9])"))
            {
                return CreditCardType.Discover;
            }

            // Anything else, including an empty number, is NotRecognized.
            return Regex.IsMatch(number, "^35") ? CreditCardType.Jcb : CreditCardType.NotRecognized;
        }

        /// <summary>
        /// "$25.00" gives 25.
        /// </summary>
        public static int ToAmountFormat(this string amount)
        {
            // Fractions are cut, not rounded: "$25.99" gives 25, and thousands separators are
            // allowed ("$1,250.00" gives 1250). Null throws on Trim, and text that is not a number
            // throws FormatException.
            return (int)decimal.Parse(amount.Trim().TrimStart('$'), NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        public static ImageSource ConvertBase64StringToImageSource(this string base64)
        {
            // Invalid base64 throws FormatException here, before any image is made.
            var bytes = Convert.FromBase64String(base64);
            // The bytes are decoded once, and each stream request gets a new MemoryStream over
            // them, so the image can be loaded more than once.
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        /// <summary>
        /// Status names as the order service sends them; "Placed" is a new order not yet accepted.
        /// </summary>
        public static OrderStatusEnum? ToOrderStatusEnum(this string status)
        {
            if (string.Equals(status, "Placed", StringComparison.OrdinalIgnoreCase))
            {
                return OrderStatusEnum.Pending;
            }

            // Other names match enum member names regardless of case, and unknown text or null
            // gives null. Enum.TryParse also accepts numeric text, so "3" gives the value 3 even
            // if no member declares it.
            return Enum.TryParse(status, true, out OrderStatusEnum result) ? result : (OrderStatusEnum?)null;
        }

        /// <summary>
        /// The file a theme image downloaded from url is kept in.
        /// </summary>
        public static string GetCachePathForThemeResource(this string url)
        {
            var folder = Path.Combine(FileSystem.AppDataDirectory, "Theme");
            // Creates the Theme folder if it is missing; an existing folder is left as it is.
            Directory.CreateDirectory(folder);
            // The whole URL becomes the file name, minus characters the platform forbids in file
            // names such as '/'. So "x.com/a/b.png" and "x.com/ab.png" both map to "x.comab.png".
            return Path.Combine(folder, string.Concat(url.Split(Path.GetInvalidFileNameChars())));
        }

        public static string GetUniqueSaleId()
        {
            // 32 lowercase hex digits with no hyphens (the "N" format).
            return Guid.NewGuid().ToString("N");
        }
    }
}
