/*
 * Bindable record of one redemption: when it happened and how many points it used.
 */
using System;
using Prism.Mvvm;

namespace Infrastructure.Models.UI.Rewards
{
    public class RewardsRedemptionModel : BindableBase
    {
        /// <summary>
        /// Leaves Date at DateTime.MinValue and PointsRedeemed at zero.
        /// </summary>
        public RewardsRedemptionModel() {}

        /// <summary>
        /// Assigns through the properties, so each assignment goes through the equality check. A
        /// zero point count equals the default and raises nothing.
        /// </summary>
        public RewardsRedemptionModel(DateTime date, int pointsRedeemed)
        {
            Date = date;
            PointsRedeemed = pointsRedeemed;
        }

        DateTime date;
        public DateTime Date
        {
            get => date;
            set
            {
                if (DateTime.Equals(date, value))
                    return;

                date = value;
                OnPropertyChanged();
            }
        }

        int pointsRedeemed;
        public int PointsRedeemed
        {
            get => pointsRedeemed;
            set
            {
                if (pointsRedeemed == value)
                    return;

                pointsRedeemed = value;
                OnPropertyChanged();
            }
        }
    }
}
