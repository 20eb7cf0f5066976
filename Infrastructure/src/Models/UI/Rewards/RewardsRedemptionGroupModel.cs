/*
 * Bindable named group of redemption entries. Its PointsRedeemed total is set separately and is
 * not computed from the entries. The constructor always creates an empty collection, so Rewards is
 * non-null until someone assigns null.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Infrastructure.Models.UI.Rewards
{
    public class RewardsRedemptionGroupModel : BindableBase
    {
        public RewardsRedemptionGroupModel(string name)
        {
            Name = name;
            // Creating the collection here lets callers add entries at once. Adding or removing
            // items raises CollectionChanged on the collection, not PropertyChanged for Rewards.
            Rewards = new ObservableCollection<RewardsRedemptionModel>();
        }

        string name;
        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value, System.StringComparison.Ordinal))
                    return;

                name = value;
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

        ObservableCollection<RewardsRedemptionModel> rewards;
        public ObservableCollection<RewardsRedemptionModel> Rewards
        {
            get => rewards;
            set
            {
                // This is a reference comparison, so assigning a different collection instance
                // notifies even when its contents match.
                if (object.Equals(rewards, value))
                    return;

                rewards = value;
                OnPropertyChanged();
            }
        }
    }
}
