/*
 * Bindable pair of texts for one reward tier: the points required, kept as a string rather than a
 * number, and a description. Both setters ignore ordinally equal values and otherwise raise
 * PropertyChanged.
 */
using System;
using Prism.Mvvm;

namespace Infrastructure.Models.UI.Rewards
{
    public class RewardTierModel : BindableBase
    {
        string pointsRequired;
        public string PointsRequired
        {
            get => pointsRequired;
            set
            {
                if (string.Equals(pointsRequired, value, StringComparison.Ordinal))
                    return;

                pointsRequired = value;
                OnPropertyChanged();
            }
        }

        string rewardDescription;
        public string RewardDescription
        {
            get => rewardDescription;
            set
            {
                if (string.Equals(rewardDescription, value, StringComparison.Ordinal))
                    return;

                rewardDescription = value;
                OnPropertyChanged();
            }
        }
    }
}
