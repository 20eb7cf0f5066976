/*
 * Maps enum values and a few plain app values to display text or image names. An enum member's
 * Description attribute is found by reflection, and an order status becomes one of three status
 * icons. A temperature flag becomes Hot or Cold, and a size number becomes a size name.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Infrastructure.Enums;

namespace Infrastructure.Utils.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The member's Description (or the given attribute, if it is a DescriptionAttribute),
        /// else its name.
        /// </summary>
        public static string ToFriendlyName(this Enum value, Type attributeType = null)
        {
            // A value that matches no declared member, such as a combination of flags, gives no
            // field, so the result falls back to value.ToString().
            var field = value.GetType().GetField(value.ToString());
            // An attribute type that is not DescriptionAttribute or a subclass makes the cast give
            // null, so the member name is used.
            var attribute = field?.GetCustomAttribute(attributeType ?? typeof(DescriptionAttribute)) as DescriptionAttribute;
            return attribute?.Description ?? value.ToString();
        }

        public static string ToOrderImage(this OrderStatusEnum status)
        {
            switch (status)
            {
                case OrderStatusEnum.Denied:
                case OrderStatusEnum.Canceled:
                case OrderStatusEnum.Refunded:
                    return "ic_cancel_status";
                case OrderStatusEnum.Ready:
                case OrderStatusEnum.Finish:
                case OrderStatusEnum.Completed:
                    return "ic_lemon";
                // Any status not listed above shows the waiting icon.
                default:
                    return "ic_lemon_waiting";
            }
        }

        public static string TemperatureToFriendlyName(this bool isHot)
        {
            return isHot ? "Hot" : "Cold";
        }

        /// <summary>
        /// Sizes 1, 2 and 3 are small, medium and large.
        /// </summary>
        public static string ProductSizeToFriendlyName(this int size)
        {
            string[] names = { "Small", "Medium", "Large" };
            // Out-of-range sizes give text instead of throwing: 0 gives "Size 0" and 4 gives "Size
            // 4".
            return size >= 1 && size <= names.Length ? names[size - 1] : $"Size {size}";
        }
    }
}
