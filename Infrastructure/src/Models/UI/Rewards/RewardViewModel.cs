/*
 * Bindable reward with a points cost, two identifying strings, and both a percent and a dollar
 * discount. Each setter returns early on an equal value, so bound views get no redundant
 * notifications. No setter checks ranges, so negative or over-100 percentages are stored as given.
 * IsReward is typed as DiscountType, not bool, so anything binding to it as a flag has to convert
 * it.
 */
using System;
using Infrastructure.Models.Api.SybevanOrderModel.Enums;
using Prism.Mvvm;

namespace Infrastructure.Models.UI.Rewards
{
    public class RewardViewModel : BindableBase
    {
        decimal pointsRequired;
        public decimal PointsRequired
        {
            get => pointsRequired;
            set
            {
                // decimal.Equals compares numeric value and ignores scale, so changing 5.0 to 5.00
                // raises nothing.
                if (decimal.Equals(pointsRequired, value))
                    return;

                pointsRequired = value;
                OnPropertyChanged();
            }
        }

        string key;
        public string Key
        {
            get => key;
            set
            {
                if (string.Equals(key, value, StringComparison.Ordinal))
                    return;

                key = value;
                OnPropertyChanged();
            }
        }

        string keyId;
        public string KeyId
        {
            get => keyId;
            set
            {
                if (string.Equals(keyId, value, StringComparison.Ordinal))
                    return;

                keyId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// PercentDiscount is an int, so fractional percentages cannot be held here, while
        /// DollarDiscount keeps decimal precision.
        /// </summary>
        int percentDiscount;
        public int PercentDiscount
        {
            get => percentDiscount;
            set
            {
                if (percentDiscount == value)
                    return;

                percentDiscount = value;
                OnPropertyChanged();
            }
        }

        decimal dollarDiscount;
        public decimal DollarDiscount
        {
            get => dollarDiscount;
            set
            {
                if (decimal.Equals(dollarDiscount, value))
                    return;

                dollarDiscount = value;
                OnPropertyChanged();
            }
        }

        DiscountType isReward;
        public DiscountType IsReward
        {
            get => isReward;
            set
            {
                // Enum members are compared by value, so assigning the same DiscountType member
                // again raises no notification.
                if (isReward == value)
                    return;

                isReward = value;
                OnPropertyChanged();
            }
        }
    }
}
